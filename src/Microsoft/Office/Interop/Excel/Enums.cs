/*
 * Declares a few Excel enumerations, each holding only some members, with the integer values
 * Excel's object model defines.
 */
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlExclusive = 3,
        xlNoChange = 1
    }

    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167
    }

    public enum XlRangeValueDataType
    {
        xlRangeValueDefault = 10
    }

    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51
    }
}
