/*
 * Wraps a native IPropertyBag2 pointer as the managed IPropertyBag2 interface. The constructor
 * passes the pointer to ComObjectRef, and m_pPropertyBag2 reads it back as the native type without
 * adding a reference.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal class PropertyBag2
        : ComObjectRef
        , PaintDotNet.ComponentModel.IPropertyBag2
    {
        private unsafe global::TerraFX.Interop.Windows.IPropertyBag2* m_pPropertyBag2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (global::TerraFX.Interop.Windows.IPropertyBag2*)GetNativeObjectNoAddRef(); }
        }

        internal unsafe PropertyBag2(global::TerraFX.Interop.Windows.IPropertyBag2* pPropertyBag2)
            : base((global::IUnknown*)pPropertyBag2)
        {
        }
    }
}
