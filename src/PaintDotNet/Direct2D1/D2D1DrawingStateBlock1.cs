/*
 * Wraps a Direct2D drawing state block and exposes its drawing state description and its
 * DirectWrite text rendering parameters. The description is exchanged by reinterpreting the native
 * struct as DrawingStateDescription, in both directions. Text rendering parameters are converted
 * between managed wrappers and native COM pointers. Every member opens a SelfHandle before the
 * native call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1DrawingStateBlock1>]
    internal unsafe partial class D2D1DrawingStateBlock1
        : D2D1Resource
        , IDrawingStateBlock
        , IFactoryProperty
    {
        public D2D1DrawingStateBlock1(ID2D1DrawingStateBlock1* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public DrawingStateDescription Description
        {
            get
            {
                using var selfLockScope = AcquireSelfHandle();

                // Zeroed first, then filled by the native call; BitCast then reinterprets the
                // bytes, which requires both structs to have the same size.
                var stateDescription = default(D2D1_DRAWING_STATE_DESCRIPTION1);
                selfLockScope.pD2D1DrawingStateBlock1->GetDescription(&stateDescription);
                return Unsafe.BitCast<D2D1_DRAWING_STATE_DESCRIPTION1, DrawingStateDescription>(stateDescription);
            }
            set
            {
                using var selfLockScope = AcquireSelfHandle();

                // Passes the address of the caller's value straight through, reinterpreted as the
                // native struct, without copying it.
                selfLockScope.pD2D1DrawingStateBlock1->SetDescription(
                    (D2D1_DRAWING_STATE_DESCRIPTION1*)UnsafeUtil.AsPointer(in value));
            }
        }

        public DirectWrite.ITextRenderingParameters GetTextRenderingParameters()
        {
            using var selfLockScope = AcquireSelfHandle();

            // The ComPtr is released when the method returns; CreateRef builds the wrapper from it
            // before then.
            using var parameters = default(ComPtr<IDWriteRenderingParams>);
            selfLockScope.pD2D1DrawingStateBlock1->GetTextRenderingParams(parameters.GetAddressOf());
            return ComObjectRef.CreateRef<DirectWrite.ITextRenderingParameters>(parameters);
        }

        public void SetTextRenderingParameters(DirectWrite.ITextRenderingParameters settings)
        {
            using var selfLockScope = AcquireSelfHandle();
            // Asks the passed object for IDWriteRenderingParams3, so settings that lack that
            // interface throw here; the pointer is then cast down to the base
            // IDWriteRenderingParams that the native setter takes.
            using var parameters = default(ComPtr<IDWriteRenderingParams3>);
            ((IGetHandle)settings).GetIUnknown(&parameters).ThrowOnError();
            selfLockScope.pD2D1DrawingStateBlock1
                ->SetTextRenderingParams((IDWriteRenderingParams*)(IDWriteRenderingParams3*)parameters);
        }
    }
}
