/*
 * Serves as the abstract base for the animation wrappers, handing a native IUnknown pointer to
 * ComObjectRef.
 */
using PaintDotNet.Animation;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal abstract class UIAObject
        : ComObjectRef
    {
        internal unsafe UIAObject(IUnknown* pUIAObject)
            : base(pUIAObject)
        {
        }
    }
}
