using PaintDotNet.SystemLayer.Native.x86.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    /// <summary>
    /// Base of the x86 animation wrappers; the native pointer is owned through ComObjectRef, which
    /// releases it on disposal.
    /// </summary>
    internal abstract class UIAObject
        : ComObjectRef
    {
        internal unsafe UIAObject(IUnknown* pUIAObject)
            : base(pUIAObject)
        {
        }
    }
}
