using System;
using System.Data;
using System.IO;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class ExcelUtilTests
    {
        static string Export(params string[][] rows)
        {
            var table = new DataTable();
            for (int i = 0; i < rows[0].Length; i++)
                table.Columns.Add("c" + i);
            foreach (var row in rows)
                table.Rows.Add(row);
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
            Assert.Equal(string.Empty, ExcelUtil.GetData(withHeader, "Code", 3));
            // Counted by a column, its trailing empty cells do not count.
            Assert.Equal(1, ExcelUtil.GetRowCount(withHeader, "Code"));

            var noHeader = ExcelUtil.Import(file);
            Assert.Equal(new[] { "column1", "column2" }, ExcelUtil.GetColumns(noHeader));
            Assert.Equal(3, ExcelUtil.GetRowCount(noHeader));
            Assert.Equal("Name", ExcelUtil.GetData(noHeader, "column1", 1));
            File.Delete(file);
        }

        [Fact]
        public void ImportRefusesARepeatedHeaderName()
        {
            var file = Export(new[] { "Name", "Name" }, new[] { "a", "b" });
            Assert.ThrowsAny<Exception>(() => ExcelUtil.Import(file, true));
            File.Delete(file);
        }
    }
}
