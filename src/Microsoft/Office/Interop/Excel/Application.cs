namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Excel's application object. An IDispatch-only declaration: members are called by name
    /// through IDispatch, so their order does not matter. new Application() starts Excel through
    /// the coclass, which Office registers (the stand-in in stubs/ names it).
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        Microsoft.Office.Interop.Excel.Application Application { [return: MarshalAs(UnmanagedType.Interface)] get; }

        Workbooks Workbooks { [return: MarshalAs(UnmanagedType.Interface)] get; }

        bool Visible { get; set; }

        bool DisplayAlerts { get; set; }

        /// <summary>The handle of Excel's main window.</summary>
        int Hwnd { get; }

        void Quit();
    }
}
