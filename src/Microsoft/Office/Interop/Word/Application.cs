namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Word's application object. An IDispatch-only declaration: members are called by name
    /// through IDispatch. new Application() starts Word through the coclass, which Office
    /// registers (the stand-in in stubs/ names it).
    /// </summary>
    [ComImport, TypeIdentifier, Guid("00020970-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        Documents Documents { [return: MarshalAs(UnmanagedType.Interface)] get; }

        bool Visible { get; set; }

        void Quit([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }
}
