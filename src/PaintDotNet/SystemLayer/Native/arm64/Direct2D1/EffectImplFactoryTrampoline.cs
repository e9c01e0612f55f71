/*
 * Lets native code create effect instances from a managed factory. CreateEffect runs the factory
 * and writes the result out as a native IUnknown pointer. It then links the effect to the current
 * Direct2D factory when one is available, and reports any failure as an HRESULT instead of an
 * exception.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal sealed partial class EffectImplFactoryTrampoline
    {
        /// <summary>
        /// HRESULT returned when the caller passes a null out-pointer.
        /// </summary>
        private const int E_POINTER = unchecked((int)0x80004003);

        private readonly EffectImplFactory m_effectImplFactory;

        /// <summary>
        /// Native-callable signature for CreateEffect, declared with the StdCall convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate int CreateEffectDelegate(IUnknown** ppEffectImpl);

        private unsafe int CreateEffect(IUnknown** ppEffectImpl)
        {
            if (ppEffectImpl == null)
            {
                return E_POINTER;
            }

            int hr = 0;

            IEffectImpl? effectImpl = null;
            try
            {
                effectImpl = m_effectImplFactory();
            }
            catch (Exception e)
            {
                Debug.Assert(false);
                hr = e.HResult;
            }

            // When the factory throws, GetAsNative is skipped, so *ppEffectImpl is never written.
            if (hr >= 0)
            {
                hr = NativeConversions.GetAsNative(effectImpl, ppEffectImpl);

                if (hr >= 0)
                {
                    try
                    {
                        IDirect2DFactory1? direct2DFactory1 = Direct2DFactoryTunnel.TryGet();
                        if (direct2DFactory1 != null)
                        {
                            // The factory reference returned by TryGet is disposed right after
                            // stapling; stapling is skipped when TryGet returns null.
                            Direct2DFactoryStapler.EnsureStapledTo(effectImpl, direct2DFactory1);
                            ((IDisposable)direct2DFactory1).Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Assert(false);
                        hr = e.HResult;
                    }
                }
            }

            // Releases only the local managed reference, whether or not the steps succeeded; the
            // pointer already written to *ppEffectImpl is not touched here.
            DisposableUtil.Free(ref effectImpl);
            // Keeps the trampoline reachable until the native call has finished.
            GC.KeepAlive(this);
            return hr;
        }
    }
}
