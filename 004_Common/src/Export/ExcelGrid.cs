/*
 * Writes the rows of a DataTable to an .xlsx file through NPOI. Callers add ExcelGridColumn
 * entries to Columns, set ItemSource, then call ToExcel. Each column becomes one sheet column: row
 * 0 holds its bold ColumnName, and each later row takes the value from the table column named by
 * DisplayMemberPath. Sheet order follows the order of the list, not DisplayIndex. The workbook is
 * built in memory, then written to the path, and any existing file there is replaced.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Common.Export
{
    public class ExcelGrid
    {
        /// <summary>
        /// Columns has no setter, so callers fill this same list instead of replacing it.
        /// </summary>
        private List<ExcelGridColumn> _columns = new List<ExcelGridColumn>();
        public DataTable ItemSource { set; get; }
        public List<ExcelGridColumn> Columns
        {
            get => _columns;
        }
        /// <summary>
        /// A new style object is made on each call, so each column owns its style and setting
        /// DataFormat on one column leaves the others unchanged.
        /// </summary>
        private ICellStyle CreateStyle(XSSFWorkbook workbook)
        {
            // 设置样式
            //创建样式表
            ICellStyle cellStyle = workbook.CreateCellStyle();
            IFont _font1 = workbook.CreateFont();
            _font1.FontName = "宋体";
            _font1.FontHeightInPoints = 12;
            cellStyle.SetFont(_font1);
            cellStyle.BorderTop = BorderStyle.Thin;
            cellStyle.BorderBottom = BorderStyle.Thin;
            cellStyle.BorderLeft = BorderStyle.Thin;
            cellStyle.BorderRight = BorderStyle.Thin;
            cellStyle.BottomBorderColor = NPOI.HSSF.Util.HSSFColor.Grey50Percent.Index;
            cellStyle.TopBorderColor = NPOI.HSSF.Util.HSSFColor.Grey50Percent.Index;
            cellStyle.LeftBorderColor = NPOI.HSSF.Util.HSSFColor.Grey50Percent.Index;
            cellStyle.RightBorderColor = NPOI.HSSF.Util.HSSFColor.Grey50Percent.Index;
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            cellStyle.WrapText = true;
            return cellStyle;
        }
        public void ToExcel(string path, Action<decimal> progressChange = null)
        {
            //导出excel
            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");

            XSSFDataFormat format = workbook.CreateDataFormat() as XSSFDataFormat;
            // Holds one body style per column index. It is filled in the header loop and reused
            // for every data cell of that column.
            ICellStyle[] dateStyles = new ICellStyle[this.Columns.Count];
            IRow row = sheet.CreateRow(0);
            //确定列等
            for (int i = 0; i < Columns.Count; i++)
            {
                ICell cell = row.CreateCell(i);
                cell.SetCellValue(Columns[i].ColumnName);

                //写列头样式
                ICellStyle style = workbook.CreateCellStyle();
                IFont font = workbook.CreateFont();
                font.FontHeightInPoints = 12;
                font.Boldweight = (short)FontBoldWeight.Bold;
                style.SetFont(font);
                row.Cells[i].CellStyle = style;
                // Body cells of this column get the body style, with the column's Format if any.
                dateStyles[i] = CreateStyle(workbook);
                // Format is an Excel number format such as "yyyy-MM-dd" or "0.00", registered in
                // the workbook's format table.
                if (Columns[i].Format != null)
                    dateStyles[i].DataFormat = format.GetFormat(Columns[i].Format);
            }
            //写数据
            if (ItemSource != null)
            {
                for (int i = 0; i < ItemSource.Rows.Count; i++)
                {
                    row = sheet.CreateRow(i + 1);
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        //写入属性
                        var cell = row.CreateCell(j);
                        var itemIndex = ItemSource.Rows[i];
                        object value = null;
                        // Throws if the DataTable has no column named DisplayMemberPath. A null
                        // or database null value leaves the created cell empty.
                        value = itemIndex[Columns[j].DisplayMemberPath];

                        if (value == null || value == DBNull.Value)
                            continue;
                        // The converter runs before type conversion, so for Number columns its
                        // output must still convert to double.
                        if (Columns[j].Converter != null)
                        {
                            value = Columns[j].Converter(value);
                        }

                        // DateTime and any other ColumnType fall to the last branch and are stored
                        // as text, using Convert.ToString with the current culture.
                        if (Columns[j].ColumnType == DataType.Number)
                        {
                            cell.SetCellType(CellType.Numeric);
                            cell.SetCellValue(Convert.ToDouble(value));
                        }
                        else if (Columns[j].ColumnType == DataType.Text)
                        {
                            cell.SetCellType(CellType.String);
                            cell.SetCellValue(Convert.ToString(value));
                        }
                        else
                        {
                            cell.SetCellType(CellType.String);
                            cell.SetCellValue(Convert.ToString(value));
                        }
                        cell.CellStyle = dateStyles[j];
                    }
                    //报告进度
                    var step = ItemSource.Rows.Count / 100;
                    var value1 = i + 1;
                    if (step == 0 || value1 % step == 0)
                    {
                        progressChange?.Invoke((decimal)value1 / (decimal)ItemSource.Rows.Count);
                    }
                }
            }
            // Widths are sized after all data is written, so they fit the longest cell in each
            // column.
            for (int i = 0; i < Columns.Count; i++)
            {
                sheet.AutoSizeColumn(i);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                workbook.Write(ms);
                var data = ms.ToArray();
                //写入文件
                var dir = Path.GetDirectoryName(path);
                // A bare file name has an empty directory part and is written relative to the
                // current directory.
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // FileMode.Create truncates a file that already exists.
                using (var handler = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    handler.Write(data, 0, data.Length);
                    handler.Flush();
                }
            }
        }
    }
}
