/*
 * Adapts a Direct2D effect to IDeviceEffect and manages the effect's input count and its input
 * images. Each member opens a SelfHandle and makes its native call inside the factory lock.
 * Indexes and counts go through checked conversions, so negative values throw before they reach
 * native code.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1Effect>]
    internal unsafe partial class D2D1Effect
        : D2D1Properties
        , IDeviceEffect
    {
        public D2D1Effect(ID2D1Effect* pObject)
            : base((ID2D1Properties*)pObject)
        {
        }

        public int InputCount
        {
            get
            {
                using var selfLockScope = AcquireSelfHandle();

                using (EnterFactoryLock())
                {
                    // Checked conversion: a native count above int.MaxValue throws
                    // OverflowException instead of turning negative.
                    return checked((int)selfLockScope.pD2D1Effect->GetInputCount());
                }
            }

            set
            {
                using var selfLockScope = AcquireSelfHandle();

                // Created outside the lock and given the SetInputCount HRESULT inside it, so a
                // failed resize throws.
                using var exceptionTunnel = new ExceptionTunnel();

                using (EnterFactoryLock())
                {
                    var hr = selfLockScope.pD2D1Effect->SetInputCount(checked((uint)value));
                    exceptionTunnel.ThrowOnError(hr);
                }
            }
        }

        public bool IsInputSet(int index)
        {
            using var selfLockScope = AcquireSelfHandle();

            using var pD2D1Image = default(ComPtr<ID2D1Image>);

            using (EnterFactoryLock())
            {
                // The native GetInput writes the input's image, or null when that slot has no
                // image; the ComPtr releases whatever it received when the method returns.
                selfLockScope.pD2D1Effect->GetInput(checked((uint)index), pD2D1Image.GetAddressOf());
            }

            // An unset input leaves a null pointer, so this returns false for it; an index such as
            // -1 throws OverflowException before the query.
            return pD2D1Image.Get() != null;
        }

        public IDeviceImage GetInput(int index)
        {
            using var selfLockScope = AcquireSelfHandle();

            using var pD2D1Image = default(ComPtr<ID2D1Image>);

            using (EnterFactoryLock())
            {
                selfLockScope.pD2D1Effect->GetInput(checked((uint)index), pD2D1Image.GetAddressOf());
            }

            // Wraps the fetched image as an IDeviceImage; the local ComPtr still releases its own
            // reference when the method returns.
            return ComObjectRef.CreateRef<IDeviceImage>(pD2D1Image);
        }

        public void SetInput(int index, IDeviceImage input, bool invalidate = true)
        {
            using var selfLockScope = AcquireSelfHandle();

            // The native image is fetched before the lock is entered; the input must be an
            // IGetHandle that exposes ID2D1Image, or this throws.
            using var pD2D1Image = default(ComPtr<ID2D1Image>);
            ((IGetHandle)input).GetIUnknown(&pD2D1Image).ThrowOnError();

            using (EnterFactoryLock())
            {
                // The native SetInput returns no HRESULT, so nothing is checked after it;
                // invalidate is passed through unchanged.
                selfLockScope.pD2D1Effect->SetInput(
                    checked((uint)index),
                    pD2D1Image,
                    invalidate: invalidate);
            }
        }
    }
}
