/*
 * Classes that a JSON table reply deserializes into: column metadata plus rows of raw values.
 * QueryForDataTable reads the Name and JavaType fields and Data.
 */
namespace Common
{
    public class JSONTable
    {
        public int ColumnCount { get; set; }

        public string[] ColumnNames { get; set; }

        public ColumnMeta[] ColumnMeta { get; set; }

        /// <summary>
        /// Each inner array is one row, with values in ColumnMeta order.
        /// </summary>
        public object[][] Data { get; set; }
    }

    public class ColumnMeta
    {
        public int Idx { get; set; }

        public int DisplaySize { get; set; }

        public string Name { get; set; }

        public int Precision { get; set; }

        public int Scale { get; set; }

        public string DBType { get; set; }

        public string JavaType { get; set; }
    }
}
