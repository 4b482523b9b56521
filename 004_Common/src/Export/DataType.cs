namespace Common.Export
{
    /// <summary>
    /// How ExcelGrid writes a column's cells.
    /// </summary>
    public enum DataType
    {
        Text,
        Number,
        DateTime
    }

    /// <summary>
    /// Takes the raw cell value and returns the value to write.
    /// </summary>
    public delegate object ExcelGridConverter(object value);
}
