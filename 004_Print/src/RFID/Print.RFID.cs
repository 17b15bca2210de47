using RFID;

namespace Print.RFID
{
    /// <summary>
    /// RFID命令集
    /// </summary>
    public enum RFIDCommands
    {

        /// <summary>
        /// 获取状态
        /// </summary>
        GetState,

        /// <summary>
        /// 运行到RFID封装位置
        /// </summary>
        GotoRFIDArea,

        /// <summary>
        /// 回到打印开始位置
        /// </summary>
        BackToPrintStartPosition,

        /// <summary>
        /// 打印内容(调用Print.Print())
        /// </summary>
        Print,

        /// <summary>
        /// 读写入失败的信息
        /// </summary>
        ReadRFIDWriteFailedRecords=4,


        /// <summary>
        /// 读取标签UID信息
        /// </summary>
        ReadCardInfo = 56,

        /// <summary>
        /// 读取标签块信息
        /// </summary>
        ReadBlockInfo = 57,

        /// <summary>
        /// 写标签块信息
        /// </summary>
        WriteBlockInfo = 58,

        /// <summary>
        /// 打印进行中写标签数据
        /// </summary>
        WriteBlockInfoOnPrinting = 59,

        /// <summary>
        /// 超高频操作
        /// </summary>
        InventoryOnce = 96,
        /// <summary>
        /// Every member here has an explicit number, running 96 to 108 without gaps. A new member
        /// without its own number would silently duplicate the next value.
        /// </summary>
        ReadTagInfo = 97,
        WriteTagInfo = 98,
        TagLock = 99,
        TagKill = 100,
        TxPowerSet = 101,
        FilterSet = 102,
        FilterTagRead = 103,
        FilterTagWrite = 104,
        FilterTagLock = 105,
        FilterTagKill = 106,
        WriteOnPrintingTag=107,
        TagContinuousInventory = 108
    }

    /// <summary>
    /// RFID错误类型与机芯RFID错误类型一致
    /// </summary>
    public enum RFIDError
    {
        /// <summary>
        /// These codes match PrinterError's RFID range plus 1000. For example, NoTag 0x11 = 17
        /// pairs with RFIDNoTag 1017. UnknowError 255 has no such pair.
        /// </summary>
        NoError =0,	//没有错误
        InvalidParameters = 01,	//不合理的参数
        TimeOut = 02,	//时间错误
        NoSupport = 03,	//不支持的命令
        NoTag = 0x11,//没有TAG
        WrongPassword = 0x12,	//密码错误
        ReadFailed = 0x13,	//读取失败
        WriteFailed = 0x14,	//写入失败
        LockFailed = 0x15,	//锁定失败
        KillFailed = 0x16,	//销毁失败
        UnknowError = 255, //其他错误
    }


    /// <summary>
    /// RFID状态
    /// </summary>
    public enum RFIDState
    {
        /// <summary>
        /// Values are implicit, 0 to 5 in declaration order, so reordering changes their numbers.
        /// </summary>
        Idle,				//空闲
        Working,			//正在工作
        Pause,				//暂停（其它错误，需要更换封装位置）
        RFIDWriteBufferFullyUsed,	//写入失败缓冲区全部用完
        BufferFullyUsed,	//全部用完
        Error				//错误
    };

}
