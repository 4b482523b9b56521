/*
 * Describes the columns that ExcelGrid.ToExcel writes: header text, source DataTable column name,
 * cell type, an optional value converter and an optional Excel format. The abstract base holds
 * these settings. Each subclass constructor only presets ColumnType and, for the date, date-time
 * and currency kinds, a Format string. CompareTo orders columns by descending DisplayIndex.
 */
using System;

namespace Common.Export
{
    public abstract class ExcelGridColumn : IComparable
    {
        

        public ExcelGridColumn(string ColumnName, string DisplayMemberPath)
        {
            this.ColumnName = ColumnName;
            this.DisplayMemberPath = DisplayMemberPath;
        }

        public string ColumnName { set; get; }
        public string DisplayMemberPath { set; get; }

        /// <summary>
        /// ToExcel does not read DisplayIndex; only CompareTo uses it.
        /// </summary>
        public int DisplayIndex { set; get; }

        public DataType ColumnType { set; get; }
        /// <summary>
        /// ToExcel applies this to each non-null cell value before the value is written.
        /// </summary>
        public ExcelGridConverter Converter { get; set; }
        /// <summary>
        /// A null Format leaves body cells with the default number format.
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// Returns 0 for an equal DisplayIndex. A higher DisplayIndex sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            // A null argument, or one that is not an ExcelGridColumn, makes the cast yield null
            // and throws NullReferenceException. For indexes 5 and 2 it returns -1, so 5 sorts
            // before 2.
            if (this.DisplayIndex > (obj as ExcelGridColumn).DisplayIndex)
                return -1;
            else if (this.DisplayIndex == (obj as ExcelGridColumn).DisplayIndex)
                return 0;
            else
                return 1;
        }
    }
    /// <summary>
    /// Values are written as strings through Convert.ToString.
    /// </summary>
    public class ExcelGridTextColumn : ExcelGridColumn
    {
        public ExcelGridTextColumn(string ColumnName, string DisplayMemberPath) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Text;
        }

        public ExcelGridTextColumn(string ColumnName, string DisplayMemberPath, ExcelGridConverter Converter) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Text;
            this.Converter = Converter;
        }
    }
    public class ExcelGridNumberColumn:ExcelGridColumn
    {
        public ExcelGridNumberColumn(string ColumnName, string DisplayMemberPath) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Number;
        }

        public ExcelGridNumberColumn(string ColumnName, string DisplayMemberPath, ExcelGridConverter Converter) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Number;
            this.Converter = Converter;
        }
    }
    /// <summary>
    /// ColumnType DateTime is written as text by ToExcel, and the "yyyy-MM-dd" format is set on the
    /// cell style.
    /// </summary>
    public class ExcelGridDateColumn : ExcelGridColumn
    {
        public ExcelGridDateColumn(string ColumnName, string DisplayMemberPath) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.DateTime;
            this.Format = "yyyy-MM-dd";
        }

        public ExcelGridDateColumn(string ColumnName, string DisplayMemberPath, ExcelGridConverter Converter) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.DateTime;
            this.Converter = Converter;
            this.Format = "yyyy-MM-dd";
        }
    }
    /// <summary>
    /// Same as the date column, except the style format includes the time of day.
    /// </summary>
    public class ExcelGridDateTimeColumn : ExcelGridColumn
    {
        public ExcelGridDateTimeColumn(string ColumnName, string DisplayMemberPath) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.DateTime;
            this.Format = "yyyy-MM-dd HH:mm:ss";
        }

        public ExcelGridDateTimeColumn(string ColumnName, string DisplayMemberPath, ExcelGridConverter Converter) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.DateTime;
            this.Converter = Converter;
            this.Format = "yyyy-MM-dd HH:mm:ss";
        }
    }
    /// <summary>
    /// A numeric column with the "0.00" format, so 3.5 shows as 3.50.
    /// </summary>
    public class ExcelGridCurrencyColumn : ExcelGridColumn
    {
        public ExcelGridCurrencyColumn(string ColumnName, string DisplayMemberPath) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Number;
            this.Format = "0.00";
        }

        public ExcelGridCurrencyColumn(string ColumnName, string DisplayMemberPath, ExcelGridConverter Converter) : base(ColumnName, DisplayMemberPath)
        {
            this.ColumnType = DataType.Number;
            this.Converter = Converter;
            this.Format = "0.00";
        }
    }
}
