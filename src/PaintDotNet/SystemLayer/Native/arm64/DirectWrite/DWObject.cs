using System.Runtime.CompilerServices;
using System.Windows;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Serves as the abstract base for the DirectWrite wrappers and hands each one's IUnknown
    /// pointer to ComObjectRef.
    /// </summary>
    internal abstract class DWObject
        : ComponentModel.ComObjectRef
    {
        internal unsafe DWObject(IUnknown* pDWObject)
            : base(pDWObject)
        {
        }
    }
}
