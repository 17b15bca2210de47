/*
 * Holds the capability flags, size and margin limits, speed and density ranges, paper types and
 * model list that describe one printer series. Each series subclass calls the base
 * InitializeDefaultProperty first and then overrides selected values. The selectable speed and
 * density lists are built from the current Min and Max values, so they follow whatever the
 * subclass set.
 */
using Print.MutilColorPrint;
using RFID;
using System.Collections.Generic;

namespace Print.Series
{
    /// <summary>
    /// 打印机系列
    /// </summary>
    public abstract class PrinterSeries
    {
        /// <summary>
        /// The virtual call runs the subclass override before any subclass constructor body, so all
        /// series values are in place when construction finishes.
        /// </summary>
        public PrinterSeries()
        {
            InitializeDefaultProperty();
        }
        /// <summary>
        /// 打印机系列类型
        /// </summary>
        /// 
        public PrinterSeriesType PrinterSeriesType { get; protected set; }
        #region 系列功能支持属性
        /// <summary>
        /// 是否允许开启RFID写入
        /// </summary>
        public bool IsRFIDEnabled { get; set; }

        /// <summary>
        /// 是否可以多色打印
        /// </summary>
        public bool IsMutilColrEnabled { get; protected set; }

        /// <summary>
        /// 是否支持自适应宽度，如PT210系列一维码打印机主要支持自适应宽度
        /// </summary>
        public bool IsAutoWidthEnabled { get; protected set; }

        /// <summary>
        /// 是否支持雕刻功能
        /// </summary>
        public bool IsCarvingEnabled { get; protected set; }

        /// <summary>
        /// 是否支持任意角度打印，如雕刻机旋转功能
        /// </summary>
        public bool IsAnyAngleRotateEnabled { get; protected set; }

        /// <summary>
        /// 是否支持文档方向设置，如PT50系列标签打印机只支持宽度固定的上下打印
        /// </summary>
        public bool IsDocumentDirectionEnabled { get; protected set; }

        /// <summary>
        /// 是否支持自动切割功能
        /// </summary>
        public bool IsAutoCutEnabled { get; protected set; }

        /// <summary>
        /// 是否支持页边距设置,如PT50系列打印机只能在标签板上转动，并不能像普通打印机一样移动打印图片
        /// </summary>
        public bool IsPageMarginEnabled { get; protected set; }

        /// <summary>
        /// 是否支持线材标签打印
        /// </summary>
        public bool IsCableLabelEnabled { get; protected set; }

        #endregion
        /// <summary>
        /// 打印机系列名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 打印机系列ID
        /// </summary>
        public string ID { get; protected set; }
        #region 系列默认显示信息设置
        ///<summary>
        /// 打印机默认图标路径
        /// </summary>
        /// 
        public string IconPath { get; set; }
        /// <summary>
        /// 打印机默认纸张打印位置：左边、中间、右边
        /// </summary>
        public PrintPosition PaperPosition { get; protected set; }
        /// <summary>
        /// 打印机支持的打印图片的命令类型：LP2844、ESC、TSPL等等
        /// 主要针对标签打印机
        /// </summary>
        public PrintCmdMode PrintCmdMode { get; protected set; }
        /// <summary>
        /// 打印机打印头最大宽度限制，单位：毫米
        /// </summary>
        public double MaxPrintWidth { get; protected set; }

        /// <summary>
        /// 打印机打印头最小宽度限制，单位：毫米
        /// </summary>
        public double MinPrintWidth { get; protected set; }

        /// <summary>
        /// 默认页边距大小限制，单位：毫米
        /// </summary>
        public double MinPageMargin { get; protected set; }
        /// <summary>
        /// 默认页边距大小显示，单位：毫米
        /// </summary>
        public double MaxPageMargin { get; protected set; }

        /// <summary>
        /// 默认宽度，单位：毫米
        /// </summary>
        public double DefaultAutoWidth { get; protected set; }
        /// <summary>
        /// 默认宽度，单位：毫米
        /// </summary>
        public double DefaultWidth { get; protected set; }
        /// <summary>
        /// 默认高度，单位：毫米
        /// </summary>
        public double DefaultHeight { get; protected set; }

        #endregion
        #region 系列的宽高范围设置
        /// <summary>
        /// 打印机支持的最大标签宽度，单位：毫米
        /// 主要针对标签打印机
        /// </summary>
        public int MaxLabelWidth { get; protected set; }

        /// <summary>
        /// 打印机支持的最大标签高度，单位：毫米
        /// 主要针对标签打印机
        /// </summary>
        public int MaxLabelHeight { get; protected set; }

        /// <summary>
        /// 打印机支持的最小标签宽度，单位：毫米
        /// 主要针对标签打印机
        /// </summary>
        public int MinLabelWidth { get; protected set; }

        /// <summary>
        /// 打印机支持的最小标签高度，单位：毫米
        /// 主要针对标签打印机
        /// </summary>
        public int MinLabelHeight { get; protected set; }

 
        /// <summary>
        /// 是否强制打印宽度等于 打印机打印头支持的最大宽度
        /// 主要针对标签打印机
        /// </summary>
        public bool IsForcePrintWidth { get; protected set; }
        #endregion
        #region 打印速度设置
        /// <summary>
        /// 打印机默认打印速度
        /// </summary>
        public int DefaultSpeed { get; protected set; }
        /// <summary>
        /// 打印机最小打印速度
        /// </summary>
        public int MinSpeed { get; protected set; }
        /// <summary>
        /// 打印机最大打印速度
        /// </summary>
        public int MaxSpeed { get; protected set; }
        #endregion
        #region 打印浓度设置
        /// <summary>
        /// 打印机默认打印浓度
        /// </summary>
        public int DefaultDensity { get; protected set; }

        /// <summary>
        /// 打印机最小打印浓度
        /// </summary>
        public int MinDensity { get; protected set; }

        /// <summary>
        /// 打印机最大打印浓度
        /// </summary>
        public int MaxDensity { get; protected set; }
        #endregion
        #region 页边距

        /// <summary>
        /// 默认左边距
        /// </summary>
        protected int DefaultMarginLeft { get; set; }
        /// <summary>
        /// 默认上边距
        /// </summary>
        protected int DefaultMarginTop { get; set; }
        #endregion

        #region 初始化打印机默认属性值
        /// <summary>
        /// 初始化打印机默认属性值
        /// 派生类可以重写此方法并初始化默认属性
        /// </summary>
        protected virtual void InitializeDefaultProperty()
        {
            // Base defaults: Name, ID, DefaultWidth, DefaultHeight and PrinterSeriesType are not
            // set here, so each subclass must assign them or they keep their type defaults.
            IsCableLabelEnabled = true;
            // All four gap types by default; CarvingSeries replaces this with None only.
            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.None);
            PaperTypes.Add(PaperGapType.Gap);
            PaperTypes.Add(PaperGapType.Black);
            PaperTypes.Add(PaperGapType.Hole);
            PrintCmdMode = PrintCmdMode.ESC;
            PaperPosition = PrintPosition.Left;
            RFIDTypes = new List<RFIDType>();
            // In mm, like the width and height limits below.
            DefaultAutoWidth = 50;
            MaxPrintWidth = 52;
            MinPrintWidth = 5;
            MinLabelWidth = 10;
            MinLabelHeight = 10;
            MaxLabelHeight = 999;
            MaxLabelWidth = 999;
            MinSpeed = 1;
            MaxSpeed = 5;
            DefaultSpeed = 3;
            MinDensity = 1;
            MaxDensity = 15;
            DefaultDensity = 6;
            IconPath = "pack://application:,,,/Print;component/Images/T3200.png";
            IsRFIDEnabled = false;
        }
        #endregion

        #region 获取打印机速度
        /// <summary>
        /// Inclusive MinSpeed..MaxSpeed; the defaults give 1 to 5, and Min above Max gives an empty
        /// list.
        /// </summary>
        public virtual List<int> GetSelectableSpeeds()
        {
            List<int> selectableValues = new List<int>();
            for (int i = MinSpeed; i <= MaxSpeed; i++)
            {
                selectableValues.Add(i);
            }
            return selectableValues;
        }
        #endregion

        #region 获取系列中的打印机
        public virtual List<string> GetPrinters()
        {
            // The base series lists no model codes; subclasses return theirs.
            return new List<string>();
        }
        #endregion

       
        #region 获取打印机的浓度
        /// <summary>
        /// 获取打印机的浓度
        /// </summary>
        public virtual List<int> GetSelectableDensity()
        {
            // Inclusive MinDensity..MaxDensity; the defaults give 15 values, from 1 to 15.
            List<int> selectableValues = new List<int>();
            for (int i = MinDensity; i <= MaxDensity; i++)
            {
                selectableValues.Add(i);
            }
            return selectableValues;
        }
        #endregion

        #region 标签（耗材）

        /// <summary>
        /// 标签类型（耗材）
        /// </summary>
        public List<PaperGapType> PaperTypes { get; protected set; }

        /// <summary>
        /// 标签中RFID的类型
        /// </summary>
        public List<RFIDType> RFIDTypes { get; protected set; }

        #endregion

    }


}
