/*
 * Reads and writes spreadsheet data through NPOI and DataTable. Import opens a workbook with Open,
 * which picks the .xls or .xlsx reader by extension and retries with the other one on failure,
 * builds columns from the first row or from generated names, copies each row's cells with date and
 * number handling, then drops trailing all-blank rows. GetValue turns a single cell into text and
 * is the fallback whenever typed reading fails. Export writes a table as text cells into a new
 * .xls workbook.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Utils
{
    public class ExcelUtil
    {

        public static string GetData(DataTable dt, string colName, int row)
        {
            // Row is 1-based: row 1 reads Rows[0], while 0, a negative row or one past the row
            // count returns an empty string, as does an unknown column name.
            if (dt == null || row <= 0 || dt.Rows.Count < row || string.IsNullOrEmpty(colName))
            {
                return string.Empty;
            }
            row--;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Names are compared with exact, case-sensitive equality, and the first match
                // wins.
                if (dt.Columns[i].ColumnName.Equals(colName))
                {
                    return dt.Rows[row][i].ToString();
                }
            }
            return string.Empty;
        }

        public static List<string> GetColumns(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }
            List<string> colValues = new List<string>(dt.Columns.Count);
            foreach (DataColumn col in dt.Columns)
            {
                colValues.Add(col.ColumnName);
            }
            return colValues;
        }

        public static int GetRowCount(DataTable dt, string columnName = "")
        {
            if (dt == null)
            {
                return 0;
            }
            // Without a column name every row counts; with one, trailing rows whose value in that
            // column is null or empty are not counted.
            if (string.IsNullOrEmpty(columnName))
            {
                return dt.Rows.Count;
            }
            else
            {
                int result = dt.Rows.Count;
                // Field<string> needs the column to hold strings, and a column name that does not
                // exist makes this throw.
                var colInfo = dt.AsEnumerable().Select(d => d.Field<string>(columnName)).ToList();
                // Example: values a, '', b, '', '' in five rows: walking up from the end subtracts
                // 2 for the two trailing blanks and stops at b, giving 3.
                for (int i = colInfo.Count - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(colInfo[i]))
                    {
                        break;
                    }
                    else
                    {
                        result--;
                    }
                }
                return result;
            }
        }

        public static bool Export(DataTable dt, string fullFileName, string sheetName = "Sheet1")
        {
            // Only an empty path returns false; every other failure throws.
            if (string.IsNullOrEmpty(fullFileName))
            {
                return false;
            }
            //创建一个新的Excel工作簿
            HSSFWorkbook workBook = null;
            FileStream fileStream = null;
            try
            {
                // FileMode.Create overwrites an existing file, and the output is always the binary
                // .xls format whatever the file name's extension.
                fileStream = new FileStream(fullFileName, FileMode.Create);
                //2   创建工作簿
                workBook = new HSSFWorkbook();
                //3 创建表，并设置标签名
                ISheet sheet = workBook.CreateSheet(sheetName);
                //4 行 创建行
                IRow row = null;
                ICell cell = null;
                // No header row is written: table row i becomes sheet row i, and every value,
                // whatever its type, is stored as text from ToString.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    row = sheet.CreateRow(i);
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        cell = row.CreateCell(j);
                        cell.SetCellValue(dt.Rows[i].ItemArray[j].ToString());
                    }
                }
                workBook.Write(fileStream);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a null table, is rethrown as a plain Exception carrying
                // only the original message, so the original type and stack trace are not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        public static List<string> GetSheets(string filePath)
        {
            List<string> sheets = new List<string>();
            FileStream fileStream = null;
            // Errors are logged, not thrown, so the caller gets whatever names were collected: an
            // empty list when the file cannot be opened or its extension is neither .xls nor
            // .xlsx.
            try
            {
                //创建文件读取流
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                //根据文件格式判断对应的excel类型
                IWorkbook workbook = Open(filePath, fileStream);
                //提取excel中的所有的工作表
                int number = workbook.NumberOfSheets;
                for (int i = 0; i < number; i++)
                {
                    sheets.Add(workbook.GetSheetName(i));
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
            return sheets;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        static IWorkbook Open(string filePath, FileStream fs)
        {
            //获得文件的后缀名
            var fileInfo = new FileInfo(filePath);
            // The extension alone picks the first reader and is compared in lower case, so .XLSX
            // counts as .xlsx; any other extension returns null.
            string fileType = fileInfo.Extension.ToLower();
            IWorkbook workbook = null;
            //根据文件的后缀名创建相对应的excel工作簿对象
            if (fileType == ".xlsx")
            {
                try
                {
                    workbook = new XSSFWorkbook(fs);
                }
                catch (Exception ex)
                {
                    // The failed constructor has already read from the stream, so it is rewound
                    // before the other format is tried; a file whose contents do not match its
                    // extension still opens, and a second failure propagates.
                    fs.Position = 0;
                    workbook = new HSSFWorkbook(fs);
                }
            }
            else if (fileType == ".xls")
            {
                try
                {
                    workbook = new HSSFWorkbook(fs);
                }
                catch (Exception ex)
                {
                    fs.Position = 0;
                    workbook = new XSSFWorkbook(fs);
                }
            }
            return workbook;
        }

        static string GetValue(ICell cell)
        {
            try
            {
                // Never throws: a null cell, an unhandled type or a read error all end in an empty
                // string, with errors logged.
                if (cell == null)
                {
                    return string.Empty;
                }

                switch (cell.CellType)
                {
                    case CellType.Formula:
                        try
                        {
                            // A formula's cached result is read as its own type.
                            switch (cell.CachedFormulaResultType)
                            {
                                case CellType.Numeric:
                                    return cell.NumericCellValue.ToString();
                                case CellType.Boolean:
                                    return cell.BooleanCellValue.ToString();
                            }
                            // Any other cached type is read as a string; if that read throws, the
                            // error is logged and the method falls through to an empty string.
                            return cell.StringCellValue;
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log(ex);
                        }
                        break;
                    case CellType.Numeric:
                        return cell.NumericCellValue.ToString();
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Unknown:
                        try
                        {
                            return cell.StringCellValue;
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log(ex);
                        }
                        break;
                    case CellType.Blank:
                        return string.Empty;
                    case CellType.Boolean:
                        return cell.BooleanCellValue.ToString();
                    case CellType.Error:
                        // An error cell yields its numeric error code as text, not the error's
                        // display name.
                        return cell.ErrorCellValue.ToString();
                }
            }
            catch(Exception ex)
            {
                LogUtil.Log(ex);
            }
            return string.Empty;
        }

        public static DataTable Import(string filePath, bool isColumnName = false,int sheetsIndex=0)
        {
            DataTable dt = null;
            //创建文件读取流
            FileStream fileStream = null;
            DataRow dataRow = null;
            IWorkbook workbook = null;
            ISheet sheet = null;
            IRow row = null;
            ICell cell = null;
            int startRow = 0;
            int rowCount = 0;
            int cellCount = 0;
            // Shared read-write access lets the file be read while another program holds it open
            // for writing; the stream closes at the end of this block, before the blank-row
            // trimming, and a missing file or a failure from Open propagates.
            using (fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //获得文件的后缀名
                //根据文件格式判断对应的excel类型
                workbook = Open(filePath, fileStream);
                //取指定索引的工作表
                if (workbook != null)
                {
                    sheet = workbook.GetSheetAt(sheetsIndex);
                    //创建一个table表格
                    dt = new DataTable(sheet.SheetName);
                    //判断excel工作簿是否合法
                    if (sheet != null)
                    {   //获取excel表格的行数
                        // LastRowNum is the zero-based index of the last row, not a count, so the
                        // loop below includes it.
                        rowCount = sheet.LastRowNum;
                        //判断规定的excel工作簿是否为空
                        if (sheet.PhysicalNumberOfRows > 0)
                        {
                            //取第一行数据
                            row = sheet.GetRow(sheet.FirstRowNum);
                            //获取每行的列数
                            cellCount = row.LastCellNum;
                            //判断为真，设置第一行为列
                            if (isColumnName)
                            {
                                // With a header, data starts on the row after the first physical
                                // row; otherwise startRow stays 0 and the first row is read as
                                // data too.
                                startRow = sheet.FirstRowNum + 1;
                                // cellCount is LastCellNum, one past the last cell index, so
                                // header cells run from FirstCellNum to cellCount - 1; cells in
                                // columns B to D give 1 and 4, three columns.
                                for (int i = row.FirstCellNum; i < cellCount; ++i)
                                {
                                    cell = row.GetCell(i);
                                    string cellValue = GetValue(cell);
                                    if (string.IsNullOrWhiteSpace(cellValue))
                                    {
                                        // A blank header cell is named from its one-based
                                        // position, so the cell at index 2 becomes column3.
                                        cellValue = "column" + (i + 1);
                                    }
                                    if (!dt.Columns.Contains(cellValue))
                                    {
                                        dt.Columns.Add(new DataColumn(cellValue));
                                    }
                                    else
                                    {
                                        // Columns.Contains ignores case, so Name and name count as
                                        // a repeat, as does a generated name equal to a real one;
                                        // either aborts the import with a localized message.
                                        throw new Exception(ResourceUtil.GetString("ExcelError.SameNameColumn"));
                                    }
                                }
                            }
                            else
                            {
                                for(int i = row.FirstCellNum; i < cellCount; ++i)
                                {
                                    // Without a header, every column is named by its one-based
                                    // cell position, and all columns keep the default string type.
                                    dt.Columns.Add(new DataColumn("column" + (i + 1)));
                                }
                            }
                            int columnIndex = 0;
                            //生成DataTable表
                            for (int i = startRow; i <= rowCount; ++i)
                            {
                                row = sheet.GetRow(i);
                                if (row == null || row.Cells == null || row.Cells.Count == 0)
                                {
                                    continue;
                                }
                                dataRow = dt.NewRow();
                                // The cells under the header's columns, which start at cellCount - dt.Columns.Count
                                columnIndex = 0;
                                // j runs over the last dt.Columns.Count positions before
                                // cellCount, lining data cells up with the header range: with
                                // headers at indexes 1 to 3, j takes 1, 2, 3 and columnIndex 0, 1,
                                // 2.
                                for (int j = cellCount - dt.Columns.Count; j < cellCount; j++)
                                {
                                    // A negative position is skipped while columnIndex still
                                    // advances, keeping later cells in their columns.
                                    if(j < 0)
                                    {
                                        columnIndex++;
                                        continue;
                                    }
                                    cell = row.GetCell(j);
                                    if (cell == null)
                                    {
                                        dataRow[columnIndex] = string.Empty;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            switch (cell.CellType)
                                            {
                                                case CellType.Blank:
                                                    dataRow[columnIndex] = string.Empty;
                                                    break;
                                                case CellType.Numeric:
                                                    //该表格没有类型，有些单元格的值含有小数
                                                    var dataFormat = cell.CellStyle.DataFormat;
                                                    // Numeric cells are split by their style's format
                                                    // id: the ids listed first are read as dates, three
                                                    // other ids use the cell's own format string, and
                                                    // the rest keep the raw double.
                                                    switch (dataFormat)
                                                    {
                                                        case 14:
                                                        case 31:
                                                        case 57:
                                                        case 58:
                                                            //自动抓换事件格式
                                                            dataRow[columnIndex] = cell.DateCellValue;
                                                            break;
                                                        default:
                                                            if (dataFormat == 176 || dataFormat == 2 || dataFormat == 186)
                                                            {
                                                                //获取单元格设置的小数位数格式
                                                                string dFormat = cell.CellStyle.GetDataFormatString().Trim();
                                                                // A trailing underscore is dropped before the format
                                                                // string goes to double.ToString; for example 0.00_
                                                                // becomes 0.00, so 3.14159 is stored as 3.14.
                                                                if (dFormat.EndsWith("_"))
                                                                {
                                                                    dFormat = dFormat.Substring(0, dFormat.Length - 1);
                                                                }
                                                                dataRow[columnIndex] = cell.NumericCellValue.ToString(dFormat);
                                                            }
                                                            else
                                                            {
                                                                dataRow[columnIndex] = cell.NumericCellValue;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                case CellType.String:
                                                    dataRow[columnIndex] = cell.StringCellValue;
                                                    break;
                                                default:
                                                    dataRow[columnIndex] = GetValue(cell);
                                                    break;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // If typed reading throws, the error is logged and the
                                            // cell falls back to GetValue's text.
                                            LogUtil.Log(ex);
                                            dataRow[columnIndex] = GetValue(cell);
                                        }
                                    }
                                    columnIndex++;
                                }
                                //添加一行数据
                                dt.Rows.Add(dataRow);
                            }
                        }
                    }
                }
            }
            //从最后一行开始检查 如果整行都为空  则会删除整行
            for (int i = dt == null ? -1 : dt.Rows.Count - 1; i >= 0; i--)
            {
                // Trailing all-blank rows are removed from the end upward, stopping at the first
                // row with any non-empty value, so blank rows between data rows stay; a null table
                // skips this because i starts at -1.
                int blankCount = 0;
                DataRow dr = dt.Rows[i];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    // A DBNull or empty value counts as blank, but a whitespace-only value does
                    // not.
                    if (string.IsNullOrEmpty(dr[j].ToString()))
                    {
                        blankCount++;
                    }
                }
                if (blankCount < dt.Columns.Count) // 如果是true则该行不全为空
                {
                    break;
                }
                else
                {
                    dt.Rows.Remove(dr);
                }

            }
            // Returns null when Open gave no workbook, as for an extension other than .xls or
            // .xlsx.
            return dt;
        }
    }
}
