/*
 * Checks ExcelGrid.ToExcel by opening the written workbook with NPOI's XSSFWorkbook and reading
 * cells back. It also checks a few helpers from Common: PropertyUtils.ToCamelCase,
 * Converter.Convert and the default sort order of Column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Common;
using Common.Export;
using Common.Ext.Models;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void ToExcelWritesHeaderAndOneRowPerDataRow()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Day", typeof(DateTime));
            table.Rows.Add("a", 3, new DateTime(2024, 5, 6));
            table.Rows.Add("b", 4, new DateTime(2024, 5, 7));
            var grid = new ExcelGrid { ItemSource = table };
            grid.Columns.Add(new ExcelGridTextColumn("名称", "Name"));
            grid.Columns.Add(new ExcelGridNumberColumn("数量", "Count"));
            grid.Columns.Add(new ExcelGridDateColumn("日期", "Day", v => ((DateTime)v).ToString("yyyy-MM-dd")));
            // The GUID folder is never created here, so the read below works only if ToExcel
            // creates missing folders.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "out.xlsx");

            grid.ToExcel(path);

            using (var stream = File.OpenRead(path))
            {
                ISheet sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // LastRowNum counts from zero, so 2 means the header row 0 plus the two data rows.
                Assert.Equal(2, sheet.LastRowNum);
                Assert.Equal("名称", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("日期", sheet.GetRow(0).GetCell(2).StringCellValue);
                Assert.Equal("b", sheet.GetRow(2).GetCell(0).StringCellValue);
                // A number column writes a numeric cell, while the date column writes its
                // formatter's text as a string cell.
                Assert.Equal(CellType.Numeric, sheet.GetRow(2).GetCell(1).CellType);
                Assert.Equal(4, sheet.GetRow(2).GetCell(1).NumericCellValue);
                Assert.Equal(CellType.String, sheet.GetRow(1).GetCell(2).CellType);
                Assert.Equal("2024-05-06", sheet.GetRow(1).GetCell(2).StringCellValue);
            }
        }

        [Fact]
        public void ToExcelLeavesDatabaseNullsEmptyWritesCurrencyAsTwoDecimalNumbersAndTakesABareFileName()
        {
            var table = new DataTable();
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add(DBNull.Value, 3.5m);
            var grid = new ExcelGrid { ItemSource = table };
            grid.Columns.Add(new ExcelGridNumberColumn("数量", "Count"));
            grid.Columns.Add(new ExcelGridCurrencyColumn("金额", "Amount"));
            // A bare name lands in the current directory, so the finally block deletes it.
            string path = Guid.NewGuid().ToString("N") + ".xlsx";
            try
            {
                grid.ToExcel(path);

                using (var stream = File.OpenRead(path))
                {
                    IRow row = new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1);
                    // DBNull in the int column leaves the cell blank rather than writing 0.
                    Assert.Equal(CellType.Blank, row.GetCell(0).CellType);
                    Assert.Equal(CellType.Numeric, row.GetCell(1).CellType);
                    Assert.Equal(3.5, row.GetCell(1).NumericCellValue);
                    // The currency column gives its cell a style with the two-decimal format.
                    Assert.Equal("0.00", row.GetCell(1).CellStyle.GetDataFormatString());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ToCamelCaseJoinsUnderscoredWordsAndOtherwiseRaisesOnlyTheFirstLetter()
        {
            Assert.Equal("UserName", PropertyUtils.ToCamelCase("USER_NAME"));
            // Without underscores the rest of the word is lowered, so "Id" becomes "id".
            Assert.Equal("Userid", PropertyUtils.ToCamelCase("userId"));
        }

        [Fact]
        public void ConvertKeepsNullAndConvertsToTheUnderlyingTypeOfANullable()
        {
            Assert.Null(Common.Utils.Converter.Convert<int?>(null));
            Assert.Null(Common.Utils.Converter.Convert<string>(null));
            // The long 5 is converted to int, the type under int?.
            Assert.Equal(5, Common.Utils.Converter.Convert<int?>(5L));
            // For a non-nullable target type, null comes back as DBNull.Value rather than null.
            Assert.Equal(DBNull.Value, Common.Utils.Converter.Convert(null, typeof(DateTime)));
        }

        [Fact]
        public void ColumnsSortByDisplayIndex()
        {
            var columns = new List<Column>
            {
                new Column { Header = "c", DisplayIndex = 2 },
                new Column { Header = "a", DisplayIndex = 0 },
                new Column { Header = "b", DisplayIndex = 1 },
            };

            // Sort without a comparer relies on Column's own comparison, which orders by
            // DisplayIndex here.
            columns.Sort();

            Assert.Equal(new[] { "a", "b", "c" }, columns.ConvertAll(c => c.Header));
        }
    }
}
