/*
 * Wraps a native DirectWrite inline object as IInlineObject. The pointer is passed to DWObject as
 * IUnknown, and the private getter views the same stored pointer under its native type.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWInlineObject
        : DWObject
        , IInlineObject
    {
        private IDWriteInlineObject* m_pInlineObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteInlineObject*)GetNativeObjectNoAddRef();
        }

        internal DWInlineObject(
            IDWriteInlineObject* pInlineObject)
            : base(
                (IUnknown*)pInlineObject)
        {
        }
    }
}
