/*
 * Wraps a native Direct2D gradient stop collection as an IGradientStopCollection, with the COM
 * pointer held by the D2D1Resource base. Every property getter first opens a SelfHandle, then
 * reads the value from the native object and casts it to the matching managed type. The SelfHandle
 * checks that the wrapper is not disposed and keeps it reachable until the native call returns.
 * The two stop lists are read from native code on first access and cached in fields, so later
 * reads return the same arrays. The static factories build either a direct wrapper or a proxy, and
 * the Try variants first ask the given IUnknown for this interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using D2D1 = TerraFX.Interop.DirectX.D2D1;
using D2D1_GRADIENT_STOP = TerraFX.Interop.DirectX.D2D1_GRADIENT_STOP;
using D2D1_BUFFER_PRECISION = TerraFX.Interop.DirectX.D2D1_BUFFER_PRECISION;
using D2D1_EXTEND_MODE = TerraFX.Interop.DirectX.D2D1_EXTEND_MODE;
using D2D1_COLOR_INTERPOLATION_MODE = TerraFX.Interop.DirectX.D2D1_COLOR_INTERPOLATION_MODE;
using D2D1_COLOR_SPACE = TerraFX.Interop.DirectX.D2D1_COLOR_SPACE;
using static TerraFX.Interop.Windows.Windows;
using ID2D1GradientStopCollection1 = TerraFX.Interop.DirectX.ID2D1GradientStopCollection1;
using ID2D1Resource = TerraFX.Interop.DirectX.ID2D1Resource;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GradientStopCollection1>]
    internal unsafe class D2D1GradientStopCollection1
        : D2D1Resource,
        IGradientStopCollection
    {
        /// <summary>
        /// Cache for GradientStops: null until the first read, then it holds the stops as returned
        /// by GetGradientStops1.
        /// </summary>
        private GradientStop[]? gradientStops;
        /// <summary>
        /// Cache for GammaTransformedGradientStops, filled the same way from GetGradientStops.
        /// </summary>
        private GradientStop[]? gammaTransformedGradientStops;

        public D2D1GradientStopCollection1(ID2D1GradientStopCollection1* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        /// <inheritdoc/>
        public GradientStopGamma ColorInterpolationGamma
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                // The cast assumes GradientStopGamma has the same numeric values as the native
                // enum; the other enum getters in this class make the same assumption.
                return (GradientStopGamma)_.pD2D1GradientStopCollection1->GetColorInterpolationGamma();
            }
        }

        /// <inheritdoc/>
        public ExtendMode ExtendMode
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                return (ExtendMode)_.pD2D1GradientStopCollection1->GetExtendMode();
            }
        }

        /// <inheritdoc/>
        public DeviceColorSpace PreInterpolationSpace
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                return (DeviceColorSpace)_.pD2D1GradientStopCollection1->GetPreInterpolationSpace();
            }
        }

        /// <inheritdoc/>
        public DeviceColorSpace PostInterpolationSpace
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                return (DeviceColorSpace)_.pD2D1GradientStopCollection1->GetPostInterpolationSpace();
            }
        }

        /// <inheritdoc/>
        public BufferPrecision BufferPrecision
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                return (BufferPrecision)_.pD2D1GradientStopCollection1->GetBufferPrecision();
            }
        }

        /// <inheritdoc/>
        public ColorInterpolationMode ColorInterpolationMode
        {
            get
            {
                using var _ = this.AcquireSelfHandle();
                return (ColorInterpolationMode)_.pD2D1GradientStopCollection1->GetColorInterpolationMode();
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<GradientStop> GradientStops
        {
            get
            {
                using var _ = this.AcquireSelfHandle();

                // The pattern copies the field into a local; once the field holds an array, the
                // native object is not asked for stops again.
                if (this.gradientStops is not { } gradientStops)
                {
                    var gradientStopCount = _.pD2D1GradientStopCollection1->GetGradientStopCount();
                    // For a count of 0 the array is empty and the native call is skipped, because
                    // fixed over an empty array yields a null pointer.
                    gradientStops = gradientStopCount == 0u ? [] : new GradientStop[(int)gradientStopCount];
                    if (gradientStopCount > 0u)
                    {
                        // Pinning lets native code write straight into the managed array. The
                        // pointer cast requires GradientStop to have the same layout as
                        // D2D1_GRADIENT_STOP, and the count passed equals the array length, so the
                        // write stays in bounds.
                        fixed (GradientStop* pGradientStops = gradientStops)
                        {
                            _.pD2D1GradientStopCollection1->GetGradientStops1((D2D1_GRADIENT_STOP*)pGradientStops, gradientStopCount);
                        }
                    }

                    // The field is assigned only after the array is fully filled, so it never
                    // exposes a partly written array.
                    this.gradientStops = gradientStops;
                }

                return gradientStops;
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<GradientStop> GammaTransformedGradientStops
        {
            get
            {
                using var _ = this.AcquireSelfHandle();

                if (this.gammaTransformedGradientStops is not { } gammaTransformedGradientStops)
                {
                    var gradientStopCount = _.pD2D1GradientStopCollection1->GetGradientStopCount();
                    // Same pattern as GradientStops, but GetGradientStops returns the stops after
                    // gamma conversion, while GetGradientStops1 returns them as given at creation.
                    // The two caches are kept separate so each property returns its own variant.
                    gammaTransformedGradientStops = gradientStopCount == 0u ? [] : new GradientStop[(int)gradientStopCount];
                    if (gradientStopCount > 0u)
                    {
                        fixed (GradientStop* pGammaTransformedGradientStops = gammaTransformedGradientStops)
                        {
                            // Fills the pinned array with the gamma-converted stops, using the
                            // same count-equals-length rule as GradientStops.
                            _.pD2D1GradientStopCollection1->GetGradientStops((D2D1_GRADIENT_STOP*)pGammaTransformedGradientStops, gradientStopCount);
                        }
                    }

                    this.gammaTransformedGradientStops = gammaTransformedGradientStops;
                }

                return gammaTransformedGradientStops;
            }
        }

        /// <summary>
        /// Callers wrap the handle in a using, so that SelfHandle.Dispose runs after the native
        /// call and the wrapper stays reachable during it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static D2D1GradientStopCollection1 Create(ID2D1GradientStopCollection1* pObject)
        {
            return new (pObject);
        }

        /// <summary>
        /// Returns null instead of throwing when the object lacks ID2D1GradientStopCollection1. On
        /// both paths, the ComPtr releases the reference from QueryInterface when the method exits.
        /// </summary>
        internal static D2D1GradientStopCollection1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1GradientStopCollection1> pObject = default;
            if (pUnknown->QueryInterface(__uuidof<ID2D1GradientStopCollection1>(), (void**)pObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return Create(pObject);
        }

        /// <summary>
        /// Builds a proxy around innerRef and the native pointer instead of a plain wrapper; the
        /// options are passed through unchanged.
        /// </summary>
        internal static ComponentModel.IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1GradientStopCollection1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D2D1GradientStopCollection1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static ComponentModel.IObjectRefProxy? TryCreateProxy(
                IObjectRef innerRef,
                IUnknown* pUnknown,
                ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1GradientStopCollection1> pObject = default;
            if (pUnknown->QueryInterface(__uuidof<ID2D1GradientStopCollection1>(), (void**)pObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return CreateProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Because this is a ref struct, the handle lives only on the stack and cannot outlive the
        /// call that created it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1GradientStopCollection1 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1GradientStopCollection1 self)
            {
                // Disposal is checked here, before any native pointer can be handed out.
                self.VerifyNotDisposed();
                this.self = self;
            }

            public ID2D1GradientStopCollection1* pD2D1GradientStopCollection1
            {
                // Casts the base class's stored pointer to this interface. Nothing in the handle
                // adds or releases a COM reference, so the pointer is usable only while the
                // wrapper is alive.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1GradientStopCollection1*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive keeps the wrapper reachable up to this point, so it cannot be
                // collected while its raw pointer is in use.
                GC.KeepAlive(this.self);
            }
        }
    }
}
