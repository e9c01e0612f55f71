/*
 * Exposes a managed IDrawingStateBlock to native Direct2D callers as a COM callable wrapper
 * implementing ID2D1DrawingStateBlock1. Each method gets the wrapped object through GetObject and
 * converts between the managed DrawingStateDescription and the native D2D1 structs by bit-casting.
 * Failures are stored with ExceptionTunnel rather than thrown out to the native caller. A module
 * initializer registers the wrapper factory under the ID2D1DrawingStateBlock1 IID, with
 * ID2D1DrawingStateBlock and ID2D1Resource as further IIDs.
 */
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Diagnostics;
using System.Numerics;
using static TerraFX.Interop.Windows.Windows;


namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1DrawingStateBlock1, IDrawingStateBlock>]
    internal unsafe partial struct CD2D1DrawingStateBlock1Ccw
        : IComCallableWrapper<IDrawingStateBlock>
    {
        /// <summary>
        /// Factory lookup is shared with the other resource wrappers through CD2D1ResourceCcw.
        /// </summary>
        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1DrawingStateBlock1Ccw>(
                ref this,
                factory);
        }

        public void GetDescription(D2D1_DRAWING_STATE_DESCRIPTION* stateDescription)
        {
            try
            {
                Validate.IsNotNull(stateDescription);
                // The managed description has the layout of the extended native struct, so it is
                // read as D2D1_DRAWING_STATE_DESCRIPTION1 and only the five fields that the older
                // struct also has are copied out; primitiveBlend and unitMode are left out.
                // Unsafe.BitCast needs both types to be the same size.
                var stateDescription1 = Unsafe.BitCast<DrawingStateDescription, D2D1_DRAWING_STATE_DESCRIPTION1>(GetObject().Description);
                stateDescription->antialiasMode = stateDescription1.antialiasMode;
                stateDescription->textAntialiasMode = stateDescription1.textAntialiasMode;
                stateDescription->tag1 = stateDescription1.tag1;
                stateDescription->tag2 = stateDescription1.tag2;
                stateDescription->transform = stateDescription1.transform;
            }
            catch (Exception ex)
            {
                // These methods return void, so storing the exception in ExceptionTunnel is their
                // only way to report a failure.
                ExceptionTunnel.SetException(ex);
            }
        }

        public void SetDescription(D2D1_DRAWING_STATE_DESCRIPTION* stateDescription)
        {
            try
            {
                Validate.IsNotNull(stateDescription);
                var obj = GetObject();
                // Read-modify-write: starting from the current extended description keeps
                // primitiveBlend and unitMode unchanged, where writing the older struct alone
                // would lose them.
                var stateDescription1 = Unsafe.BitCast<DrawingStateDescription, D2D1_DRAWING_STATE_DESCRIPTION1>(obj.Description);
                stateDescription1.antialiasMode = stateDescription->antialiasMode;
                stateDescription1.textAntialiasMode = stateDescription->textAntialiasMode;
                stateDescription1.tag1 = stateDescription->tag1;
                stateDescription1.tag2 = stateDescription->tag2;
                stateDescription1.transform = stateDescription->transform;
                obj.Description = Unsafe.BitCast<D2D1_DRAWING_STATE_DESCRIPTION1, DrawingStateDescription>(stateDescription1);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        public void SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams)
        {
            try
            {
                // The native pointer is wrapped in a managed reference that is disposed when the
                // method ends, after the wrapped object has received it.
                using var textRenderingParamsCcw = ComObjectRef.CreateRef<ITextRenderingParameters>(textRenderingParams);
                GetObject().SetTextRenderingParameters(textRenderingParamsCcw);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        public void GetTextRenderingParams(IDWriteRenderingParams** textRenderingParams)
        {
            try
            {
                Validate.IsNotNull(textRenderingParams);
                *textRenderingParams = null;
                // The out-pointer was set to null first, so a failure in this call or the next one
                // leaves the caller with null and not with a stale value.
                using var textRenderingParamsCcw = GetObject().GetTextRenderingParameters();
                // GetIUnknown writes the native interface pointer for the managed object, and
                // ThrowOnError turns a failing HRESULT into an exception for the catch below.
                ComObject.GetIUnknown(textRenderingParamsCcw, textRenderingParams).ThrowOnError();
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        public void GetDescription(D2D1_DRAWING_STATE_DESCRIPTION1* stateDescription)
        {
            try
            {
                Validate.IsNotNull(stateDescription);
                *stateDescription = Unsafe.BitCast<DrawingStateDescription, D2D1_DRAWING_STATE_DESCRIPTION1>(GetObject().Description);
            }
            catch(Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        /// <summary>
        /// Forwards to the GetDescription overload that takes the extended struct; only the name is
        /// different.
        /// </summary>
        private void GetDescription1(D2D1_DRAWING_STATE_DESCRIPTION1* stateDescription)
        {
            GetDescription(stateDescription);
        }

        public void SetDescription(D2D1_DRAWING_STATE_DESCRIPTION1* stateDescription)
        {
            try
            {
                Validate.IsNotNull(stateDescription);
                GetObject().Description = Unsafe.BitCast<D2D1_DRAWING_STATE_DESCRIPTION1, DrawingStateDescription>(*stateDescription);
            }
            catch(Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        /// <summary>
        /// Forwards to the SetDescription overload that takes the extended struct; only the name is
        /// different.
        /// </summary>
        private void SetDescription1(D2D1_DRAWING_STATE_DESCRIPTION1* stateDescription)
        {
            SetDescription(stateDescription);
        }

        /// <summary>
        /// Runs when the module loads, so the wrapper factory is registered before any code in the
        /// module uses it.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CD2D1DrawingStateBlock1Ccw, IDrawingStateBlock>(
                __uuidof<ID2D1DrawingStateBlock1>(),
                [__uuidof<ID2D1DrawingStateBlock>(), __uuidof<ID2D1Resource>()]);
        }
    }
}
