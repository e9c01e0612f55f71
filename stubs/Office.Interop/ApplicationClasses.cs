// Stand-in for the application coclasses of Office's interop assemblies (Office is a host program,
// not served here): COM classes activated by class id, which Office registers.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel's application object (ProgID Excel.Application).</summary>
    [ComImport, Guid("00024500-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass
    {
    }
}

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Word's application object (ProgID Word.Application).</summary>
    [ComImport, Guid("000209FF-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass
    {
    }
}
