/*
 * Writes small workbooks to the temp folder, through ExcelUtil.Export or directly with NPOI's HSSF
 * classes, and reads them back with Import, GetSheets, GetColumns, GetRowCount and GetData.
 * GetData counts data rows from 1. Import with true takes the first non-empty row as column names;
 * without it, columns are named column1, column2. Each test deletes its own file.
 */
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class ExcelUtilTests
    {
        /// <summary>
        /// The DataTable column names c0, c1 never reach the file, so the first array acts as the
        /// header row. Each row may have at most as many values as the first, because
        /// DataRowCollection.Add throws on extra values.
        /// </summary>
        static string Export(params string[][] rows)
        {
            var table = new DataTable();
            for (int i = 0; i < rows[0].Length; i++)
                table.Columns.Add("c" + i);
            foreach (var row in rows)
                table.Rows.Add(row);
            // A GUID file name keeps concurrent runs from sharing a file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            Assert.True(ExcelUtil.Export(table, file, "Labels"));
            return file;
        }

        [Fact]
        public void ExportsAndImportsWithOrWithoutHeaderRow()
        {
            var file = Export(new[] { "Name", "Code" }, new[] { "apple", "1001" }, new[] { "pear", "" }, new[] { "", "" });

            Assert.Equal(new[] { "Labels" }, ExcelUtil.GetSheets(file));

            var withHeader = ExcelUtil.Import(file, true);
            Assert.Equal(new[] { "Name", "Code" }, ExcelUtil.GetColumns(withHeader));
            // The trailing blank row is dropped.
            Assert.Equal(2, ExcelUtil.GetRowCount(withHeader));
            Assert.Equal("pear", ExcelUtil.GetData(withHeader, "Name", 2));
            Assert.Equal("1001", ExcelUtil.GetData(withHeader, "Code", 1));
            // Row 3 lies beyond the two counted rows and still yields an empty string rather than
            // an error.
            Assert.Equal(string.Empty, ExcelUtil.GetData(withHeader, "Code", 3));
            // Counted by a column, its trailing empty cells do not count.
            Assert.Equal(1, ExcelUtil.GetRowCount(withHeader, "Code"));

            var noHeader = ExcelUtil.Import(file);
            Assert.Equal(new[] { "column1", "column2" }, ExcelUtil.GetColumns(noHeader));
            // Without a header, "Name", "apple" and "pear" are three data rows; the all-blank
            // fourth row is still dropped.
            Assert.Equal(3, ExcelUtil.GetRowCount(noHeader));
            Assert.Equal("Name", ExcelUtil.GetData(noHeader, "column1", 1));
            File.Delete(file);
        }

        /// <summary>
        /// An .xls workbook whose first sheet holds values at (row, column), saved under extension.
        /// </summary>
        static string Write(string extension, params (int row, int column, object value)[] cells)
        {
            // HSSFWorkbook always produces the .xls format, whatever extension the file is given.
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet("Labels");
            foreach (var (row, column, value) in cells)
            {
                // An existing row is reused so that several cells in one row do not recreate it
                // and lose earlier cells.
                var cell = (sheet.GetRow(row) ?? sheet.CreateRow(row)).CreateCell(column);
                // Booleans stay typed, strings starting with "=" become formulas without the "=",
                // and anything else is stored as text.
                if (value is bool)
                    cell.SetCellValue((bool)value);
                else if (value is string && ((string)value).StartsWith("="))
                    cell.SetCellFormula(((string)value).Substring(1));
                else
                    cell.SetCellValue(value.ToString());
            }
            // Evaluating writes each formula's cached result into the file, which is what the
            // reader sees for the Sum column.
            workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            using (var stream = File.Create(file))
                workbook.Write(stream);
            return file;
        }

        [Fact]
        public void ImportsOddlyLaidOutSheets()
        {
            // A sheet of a single row.
            var file = Write(".xls", (0, 0, "only"));
            Assert.Equal("only", ExcelUtil.GetData(ExcelUtil.Import(file), "column1", 1));
            File.Delete(file);

            // The header starts in column C, below an empty first row; formula and boolean cells keep their values.
            file = Write(".xls", (1, 2, "Name"), (1, 3, "Sum"), (1, 4, "Done"), (2, 2, "apple"), (2, 3, "=1+2"), (2, 4, true));
            var table = ExcelUtil.Import(file, true);
            Assert.Equal(new[] { "Name", "Sum", "Done" }, ExcelUtil.GetColumns(table));
            Assert.Equal(1, ExcelUtil.GetRowCount(table));
            Assert.Equal("apple", ExcelUtil.GetData(table, "Name", 1));
            // =1+2 is read back as its result "3", and the boolean as "True".
            Assert.Equal("3", ExcelUtil.GetData(table, "Sum", 1));
            Assert.Equal("True", ExcelUtil.GetData(table, "Done", 1));
            File.Delete(file);

            // An .xls workbook named .xlsx still opens.
            file = Write(".xlsx", (0, 0, "Name"), (1, 0, "pear"));
            Assert.Equal(new[] { "Labels" }, ExcelUtil.GetSheets(file));
            Assert.Equal("pear", ExcelUtil.GetData(ExcelUtil.Import(file, true), "Name", 1));
            File.Delete(file);
        }

        [Fact]
        public void ImportRefusesARepeatedHeaderName()
        {
            var file = Export(new[] { "Name", "Name" }, new[] { "a", "b" });
            // ThrowsAny accepts any exception type, derived ones included.
            Assert.ThrowsAny<Exception>(() => ExcelUtil.Import(file, true));
            File.Delete(file);
        }
    }
}
