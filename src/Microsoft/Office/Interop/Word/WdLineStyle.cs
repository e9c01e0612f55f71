/*
 * Line-style values passed to Word; only these two are declared.
 */
namespace Microsoft.Office.Interop.Word
{
    public enum WdLineStyle
    {
        wdLineStyleSingle = 1,
        wdLineStyleThickThinLargeGap = 16
    }
}
