/*
 * Wraps a native Direct2D effect context so that effect code can create transforms, color
 * contexts, effects, lookup tables and resource textures, and load shaders. Each public method
 * first acquires a SelfHandle, which checks that the object is not disposed and keeps it alive. It
 * then makes the native call inside the factory lock and turns a failing HRESULT into an
 * exception. Returned COM pointers are wrapped with ComObjectRef.CreateRef, and transforms,
 * transform nodes and resource textures are then tied to this object's factory. The static Create,
 * TryCreate and proxy helpers build wrappers from raw interface pointers, using QueryInterface for
 * the Try variants.
 */
using System;
using System.Buffers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1_BUFFER_PRECISION;
using static TerraFX.Interop.Windows.Windows;
using D2DExtendMode = TerraFX.Interop.DirectX.D2D1_EXTEND_MODE;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1EffectContext2>]
    internal partial class D2D1EffectContext2
        : D2D1ThreadUnsafeObject,
          IDeviceEffectContext
    {
        /// <summary>
        /// Hands the native pointer to the base class as IUnknown; SelfHandle later reads it back
        /// through DangerousGetNativeObjectNoAddRef.
        /// </summary>
        public unsafe D2D1EffectContext2(ID2D1EffectContext2* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Both DPI axes come from one native GetDpi call, with x in X and y in Y.
        /// </summary>
        public unsafe Vector2Float Dpi
        {
            get
            {
                using SelfHandle self = AcquireSelfHandle();

                using (EnterFactoryLock())
                {
                    // Stack locals receive the native out values; they are only read after GetDpi
                    // returns, still inside the lock.
                    float x, y;
                    self.pD2D1EffectContext2->GetDpi(&x, &y);
                    return new(x, y);
                }
            }
        }

        /// <summary>
        /// The caller supplies a span sized for the feature's native struct, and the native side
        /// fills it in place. The byte count passed is the span length, so a span of the wrong size
        /// is left to the native call to reject, and that failure surfaces through ThrowOnError.
        /// </summary>
        public unsafe void CheckFeatureSupport(DeviceFeature feature, Span<byte> data)
        {
            using SelfHandle self = this.AcquireSelfHandle();
            
            // Pinning keeps the span's memory from moving while native code writes to it; an empty
            // span pins to a null pointer with a size of zero.
            fixed (byte* pData = &data.GetPinnableReference())
            {
                using (EnterFactoryLock())
                {
                    self.pD2D1EffectContext2->CheckFeatureSupport((D2D1_FEATURE)feature, pData, checked((uint)data.Length))
                        .ThrowOnError();
                }
            }
        }

        /// <summary>
        /// The checked cast makes a negative inputCount (for example -1) throw OverflowException
        /// before the lock is taken or any native call is made.
        /// </summary>
        public unsafe IBlendTransform CreateBlendTransform(int inputCount, in BlendDescription blendDescription)
        {
            using SelfHandle self = AcquireSelfHandle();
            using ComPtr<ID2D1BlendTransform> spBlendTransform = default;

            using (EnterFactoryLock())
            {
                // The blend description is pinned and reinterpreted as D2D1_BLEND_DESCRIPTION, so
                // the managed struct's layout must match the native one field for field.
                fixed (BlendDescription* pBlendDescription = &blendDescription)
                {
                    self.pD2D1EffectContext2->CreateBlendTransform(
                            checked((uint)inputCount),
                            (D2D1_BLEND_DESCRIPTION*)pBlendDescription,
                            spBlendTransform.GetAddressOf())
                        .ThrowOnError();
                }
            }

            // The local smart pointer is released by its using declaration at method exit, after
            // CreateRef has produced the managed wrapper.
            IBlendTransform result = ComObjectRef.CreateRef<IBlendTransform>(spBlendTransform)
                                                 .NotNull();

            // Ties the new transform to this object's factory. Transforms, transform nodes and
            // resource textures get this step, while color contexts, effects and lookup tables are
            // returned without it.
            EnsureFactoryBoundTo(result);

            return result;
        }

        /// <summary>
        /// The managed ExtendMode values are cast straight to the native enum, so the two must
        /// share numeric values.
        /// </summary>
        public unsafe IBorderTransform CreateBorderTransform(ExtendMode extendModeX, ExtendMode extendModeY)
        {
            using SelfHandle self = AcquireSelfHandle();
            using ComPtr<ID2D1BorderTransform> spBorderTransform = default;

            using (EnterFactoryLock())
            {
                self.pD2D1EffectContext2->CreateBorderTransform(
                        (D2DExtendMode)extendModeX,
                        (D2DExtendMode)extendModeY,
                        spBorderTransform.GetAddressOf())
                    .ThrowOnError();
            }

            IBorderTransform result = ComObjectRef.CreateRef<IBorderTransform>(spBorderTransform)
                                                 .NotNull();

            EnsureFactoryBoundTo(result);

            return result;
        }

        public unsafe IBoundsAdjustmentTransform CreateBoundsAdjustmentTransform(RectInt32 outputRect)
        {
            using SelfHandle self = AcquireSelfHandle();
            // The rectangle is converted before the lock is taken, and the native call reads it
            // through the address of this stack copy.
            RECT nativeRect = (RECT)CastOperators.__cast(in outputRect);
            using ComPtr<ID2D1BoundsAdjustmentTransform> spBoundsAdjustmentTransform = default;

            using (EnterFactoryLock())
            {
                self.pD2D1EffectContext2->CreateBoundsAdjustmentTransform(
                        &nativeRect,
                        spBoundsAdjustmentTransform.GetAddressOf())
                    .ThrowOnError();
            }

            IBoundsAdjustmentTransform result = ComObjectRef.CreateRef<IBoundsAdjustmentTransform>(spBoundsAdjustmentTransform)
                                                            .NotNull();

            EnsureFactoryBoundTo(result);

            return result;
        }

        /// <summary>
        /// Creates a context for a predefined color space, so no profile bytes are passed (null
        /// pointer, size 0).
        /// </summary>
        public unsafe IDeviceColorContext CreateColorContext(DeviceColorSpace space)
        {
            using SelfHandle self = this.AcquireSelfHandle();

            // Unknown has no native predefined space, so it is rejected here instead of being
            // passed down.
            if (space == DeviceColorSpace.Unknown)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(space, nameof(space));
            }

            using ComPtr<ID2D1ColorContext> spColorContext = default;

            using (EnterFactoryLock())
            {
                self.pD2D1EffectContext2
                    ->CreateColorContext(
                        (D2D1_COLOR_SPACE)space,
                        null,
                        0,
                        spColorContext.GetAddressOf())
                    .ThrowOnError();
            }

            IDeviceColorContext deviceColorContext = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
                                                                 .NotNull();

            return deviceColorContext;
        }

        /// <summary>
        /// A profile whose bytes are recognized as a predefined space is sent to the enum overload,
        /// so only unrecognized profiles become custom color contexts.
        /// </summary>
        public unsafe IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
        {
            DeviceColorSpace? deviceColorSpace = D2D1ColorProfileBytes.GetDeviceColorSpace(customProfile);

            if (deviceColorSpace != null)
            {
                return CreateColorContext(deviceColorSpace.Value);
            }

            using SelfHandle self = this.AcquireSelfHandle();
            using ComPtr<ID2D1ColorContext> spColorContext = default;

            // An empty profile span pins to a null pointer with length 0, which the native call
            // then judges.
            fixed (byte* pCustomProfileBytes = &customProfile.GetPinnableReference())
            {
                using (EnterFactoryLock())
                {
                    self.pD2D1EffectContext2
                        ->CreateColorContext(
                            D2D1_COLOR_SPACE.D2D1_COLOR_SPACE_CUSTOM,
                            pCustomProfileBytes,
                            checked((uint)customProfile.Length),
                            spColorContext.GetAddressOf())
                        .ThrowOnError();
                }
            }

            IDeviceColorContext deviceColorContext = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
                                                                 .NotNull();
            return deviceColorContext;
        }

        /// <summary>
        /// Follows the same shortcut as the byte overload: a recognized predefined space uses the
        /// enum path. Otherwise the underlying WIC color context is extracted and converted
        /// natively.
        /// </summary>
        public unsafe IDeviceColorContext CreateColorContext(IColorContext colorContext)
        {
            DeviceColorSpace? deviceColorSpace = D2D1ColorProfileBytes.GetDeviceColorSpace(colorContext);

            if (deviceColorSpace != null)
            {
                return CreateColorContext(deviceColorSpace.Value);
            }

            using SelfHandle self = this.AcquireSelfHandle();
            // Not a using declaration; the finally block releases it on every exit path, including
            // when GetIUnknown or the native call throws.
            ComPtr<IWICColorContext> spWicColorContext = default;

            try
            {
                // Writes the WIC interface pointer into spWicColorContext, or throws if the object
                // cannot supply one.
                ComObject.GetIUnknown<IWICColorContext>(colorContext, &spWicColorContext)
                         .ThrowOnError();

                using ComPtr<ID2D1ColorContext> spD2DColorContext = default;

                using (EnterFactoryLock())
                {
                    self.pD2D1EffectContext2
                        ->CreateColorContextFromWicColorContext(
                            spWicColorContext,
                            spD2DColorContext.GetAddressOf())
                        .ThrowOnError();
                }

                IDeviceColorContext deviceColorContext = ComObjectRef.CreateRef<IDeviceColorContext>(spD2DColorContext)
                                                                     .NotNull();

                return deviceColorContext;
            }
            finally
            {
                spWicColorContext.Dispose();
            }
        }

        /// <summary>
        /// Has no predefined-space shortcut; the DXGI value is cast directly to
        /// DXGI_COLOR_SPACE_TYPE and the native call yields an ID2D1ColorContext1.
        /// </summary>
        public unsafe IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
        {
            using SelfHandle self = this.AcquireSelfHandle();
            using ComPtr<ID2D1ColorContext1> spColorContext = default;

            using (EnterFactoryLock())
            {
                self.pD2D1EffectContext2->CreateColorContextFromDxgiColorSpace(
                        (DXGI_COLOR_SPACE_TYPE)colorSpace,
                        spColorContext.GetAddressOf())
                    .ThrowOnError();
            }

            IDeviceColorContext deviceColorContext = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
                                                                 .NotNull();

            return deviceColorContext;
        }

        public unsafe IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
        {
            using SelfHandle self = this.AcquireSelfHandle();
            using ComPtr<ID2D1ColorContext1> spColorContext = default;

            using (EnterFactoryLock())
            {
                // The by-value parameter's address is reinterpreted as D2D1_SIMPLE_COLOR_PROFILE,
                // so the managed struct's layout must match the native one.
                self.pD2D1EffectContext2->CreateColorContextFromSimpleColorProfile(
                        (D2D1_SIMPLE_COLOR_PROFILE*)&simpleProfile,
                        spColorContext.GetAddressOf())
                    .ThrowOnError();
            }

            IDeviceColorContext deviceColorContext = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
                                                                 .NotNull();

            return deviceColorContext;
        }

        /// <summary>
        /// The scopes nest in order: factory push, factory lock, pinned ID, then exception tunnel.
        /// They unwind in reverse after the call, so the factory stays pushed until the lock is
        /// released.
        /// </summary>
        public unsafe IDeviceEffect CreateEffect(in DeviceEffectID effectID)
        {
            using SelfHandle self = AcquireSelfHandle();
            using ComPtr<ID2D1Effect> spEffect = default;

            using (Direct2DFactoryTunnel.Push(this.Factory))
            {
                using (EnterFactoryLock())
                {
                    fixed (DeviceEffectID* pEffectID = &effectID)
                    {
                        using ExceptionTunnel exceptionTunnel = new();
                        // The HRESULT is kept instead of being thrown at once, so that
                        // exceptionTunnel.ThrowOnError decides what to throw for it.
                        HRESULT hr = self.pD2D1EffectContext2->CreateEffect(
                            (Guid*)pEffectID,
                            spEffect.GetAddressOf());

                        exceptionTunnel.ThrowOnError(hr);
                    }
                }
            }

            IDeviceEffect deviceEffect = ComObjectRef.CreateRef<IDeviceEffect>(spEffect)
                                                     .NotNull();

            return deviceEffect;
        }

        /// <summary>
        /// Builds a 3D lookup table from caller-owned data. The extents and the two strides are
        /// packed into native arrays, and BufferSize gives the byte count of the data.
        /// </summary>
        public unsafe ILookupTable3D CreateLookupTable3D(
            BufferPrecision precision,
            int extentX,
            int extentY,
            int extentZ,
            ExtentPtr<byte> data,
            uint rowStride,
            uint planeStride)
        {
            using SelfHandle self = AcquireSelfHandle();

            // A negative extent makes the checked casts throw OverflowException. The stack arrays
            // live until the method returns, which outlasts the native call that reads them. For
            // example, a 16x16x16 table gives extents {16, 16, 16}.
            uint* extents = stackalloc uint[3]
            {
                checked((uint)extentX),
                checked((uint)extentY),
                checked((uint)extentZ),
            };

            // Row stride comes first and plane stride second, the order in which the native call
            // reads them; they are passed unchecked.
            uint* strides = stackalloc uint[2]
            {
                rowStride,
                planeStride,
            };

            using ComPtr<ID2D1LookupTable3D> spLookupTable3D = default;

            using (EnterFactoryLock())
            {
                self.pD2D1EffectContext2->CreateLookupTable3D(
                        (D2D1_BUFFER_PRECISION)precision,
                        extents,
                        data.Ptr,
                        checked((uint)data.BufferSize),
                        strides,
                        spLookupTable3D.GetAddressOf())
                    .ThrowOnError();
            }

            ILookupTable3D result = ComObjectRef.CreateRef<ILookupTable3D>(spLookupTable3D)
                                                 .NotNull();

            return result;
        }

        public unsafe IOffsetTransform CreateOffsetTransform(Point2Int32 offset)
        {
            using SelfHandle self = AcquireSelfHandle();
            using ComPtr<ID2D1OffsetTransform> spOffsetTransform = default;

            using (EnterFactoryLock())
            {
                // Unsafe.BitCast reinterprets the point's bits as POINT. This relies on
                // Point2Int32 having the same size and the same x-then-y field order as the native
                // struct.
                self.pD2D1EffectContext2->CreateOffsetTransform(
                        Unsafe.BitCast<Point2Int32, POINT>(offset),
                        spOffsetTransform.GetAddressOf())
                    .ThrowOnError();
            }

            IOffsetTransform result = ComObjectRef.CreateRef<IOffsetTransform>(spOffsetTransform)
                                                  .NotNull();

            EnsureFactoryBoundTo(result);

            return result;

        }

        /// <summary>
        /// Data and strides must be both null or both non-null. Properties are copied so their
        /// internal pointers can target the copy, and the result is tied to both the factory and
        /// this context.
        /// </summary>
        public unsafe IResourceTexture CreateResourceTexture(
            in Guid? resourceID,
            in ResourceTextureProperties resourceTextureProperties,
            ExtentPtr<byte> data,
            ResourceTextureStrides? dataStrides)
        {
            using SelfHandle self = AcquireSelfHandle();

            // Strides without data would describe nothing, so the combination is rejected before
            // any native work.
            if (data.Ptr == null && dataStrides != null)
            {
                throw new ArgumentException("If data is null, then dataStrides must also be null");
            }

            // Data without strides cannot be read, so strides are required even for
            // one-dimensional textures.
            if (data.Ptr != null && dataStrides == null)
            {
                throw new ArgumentException("If data is non-null, then dataStrides must also be non-null, even for 1D data");
            }

            // Works on a copy so that the caller's in-parameter is never modified when its pointer
            // fields are set below.
            ResourceTextureProperties localRtProps = resourceTextureProperties;

            // The extents and extendModes pointers target the copy's inline extentX and
            // extendModeX fields. They only stay valid while localRtProps is on this stack frame,
            // which covers the native call.
            localRtProps.extents = &localRtProps.extentX;
            localRtProps.extendModes = &localRtProps.extendModeX;
                
            using ComPtr<ID2D1ResourceTexture> spResourceTexture = default;

            using (EnterFactoryLock())
            {
                // When resourceID has no value, DangerousGetValueOrNullReference yields a null
                // reference, so a null ID pointer is passed.
                fixed (Guid* pResourceID = &Unsafe.AsRef(in resourceID).DangerousGetValueOrNullReference())
                {
                    // A null dataStrides becomes a null stride pointer. The data length goes
                    // through a checked conversion to uint.
                    self.pD2D1EffectContext2->CreateResourceTexture(
                            pResourceID,
                            (D2D1_RESOURCE_TEXTURE_PROPERTIES*)&localRtProps,
                            data.Ptr,
                            (uint*)dataStrides.DangerousGetAddressOfValueOrNull(),
                            checked((uint)data.Length),
                            spResourceTexture.GetAddressOf())
                        .ThrowOnError();
                }
            }

            IResourceTexture result = ComObjectRef.CreateRef<IResourceTexture>(spResourceTexture)
                                                  .NotNull();

            EnsureFactoryBoundTo(result);
            // Resource textures are bound to this effect context as well as to the factory, which
            // other created objects are not.
            EnsureEffectContextBoundTo(result);

            return result;
        }

        /// <summary>
        /// Passes this object, typed as IDeviceEffectContext, to the base class's static binding
        /// helper.
        /// </summary>
        private void EnsureEffectContextBoundTo(IObjectRef target)
        {
            IDeviceEffectContext effectContext = this;

            D2D1ThreadUnsafeObject.EnsureBoundToEffectContext(target, effectContext);
        }

        /// <summary>
        /// Returns null when the native call reports ERROR_NOT_FOUND for the ID; any other failure
        /// throws.
        /// </summary>
        public unsafe IResourceTexture? FindResourceTexture(in Guid resourceID)
        {
            using SelfHandle self = AcquireSelfHandle();

            using ComPtr<ID2D1ResourceTexture> spResourceTexture = default;

            using (EnterFactoryLock())
            {
                fixed (Guid* pResourceID = &resourceID)
                {
                    HRESULT hr = self.pD2D1EffectContext2->FindResourceTexture(
                        pResourceID,
                        spResourceTexture.GetAddressOf());

                    if (hr == HRESULT_FROM_WIN32(ERROR_NOT_FOUND))
                    {
                        // Returning from inside the lock and fixed scopes still runs every
                        // enclosing using, so the lock is released and the smart pointer freed.
                        return null;
                    }
                    else
                    {
                        hr.ThrowOnError();
                    }
                }
            }

            // CreateRef may yield null here, so binding is only done for a non-null result.
            IResourceTexture? result = ComObjectRef.CreateRef<IResourceTexture>(spResourceTexture);

            if (result != null)
            {
                EnsureFactoryBoundTo(result);
                EnsureEffectContextBoundTo(result);
            }

            return result;
        }

        public unsafe ITransformNode CreateTransformNodeFromEffect(IDeviceEffect effect)
        {
            using SelfHandle self = AcquireSelfHandle();

            // Released in the finally block on every path, including when extracting the native
            // effect or creating the node throws.
            ComPtr<ID2D1Effect> spD2D1Effect = default;

            try
            {
                // Obtains the native ID2D1Effect behind the managed effect; an effect that cannot
                // supply one throws here.
                ComObject.GetIUnknown<ID2D1Effect>(effect, &spD2D1Effect)
                         .ThrowOnError();

                using ComPtr<ID2D1TransformNode> spTransformNode = default;

                using (EnterFactoryLock())
                {
                    self.pD2D1EffectContext2->CreateTransformNodeFromEffect(
                            spD2D1Effect,
                            spTransformNode.GetAddressOf())
                        .ThrowOnError();
                }

                ITransformNode result = ComObjectRef.CreateRef<ITransformNode>(spTransformNode)
                                                    .NotNull();

                EnsureFactoryBoundTo(result);

                return result;
            }
            finally
            {
                spD2D1Effect.Dispose();
            }
        }

        public unsafe bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            using SelfHandle self = AcquireSelfHandle();

            using (EnterFactoryLock())
            {
                // The native BOOL result is returned as a bool while still inside the lock.
                return self.pD2D1EffectContext2->IsBufferPrecisionSupported((D2D1_BUFFER_PRECISION)bufferPrecision);
            }
        }

        /// <summary>
        /// Both the ID and the bytecode stay pinned while the native load runs and while
        /// ThrowOnLoadShaderError inspects the buffer. That is why the check happens inside the
        /// lock and the fixed scopes.
        /// </summary>
        public unsafe void LoadComputeShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
        {
            using SelfHandle self = AcquireSelfHandle();

            fixed (ShaderID* pShaderID = &shaderID)
            {
                fixed (byte* pShaderBuffer = &shaderBuffer.GetPinnableReference())
                {
                    using (EnterFactoryLock())
                    {
                        HRESULT hr = self.pD2D1EffectContext2->LoadComputeShader(
                            (Guid*)pShaderID,
                            pShaderBuffer,
                            (uint)shaderBuffer.Length);

                        // The buffer pointer and length are passed along with the HRESULT, so
                        // error handling can look at the bytecode that failed to load.
                        ThrowOnLoadShaderError(hr, pShaderBuffer, shaderBuffer.Length);
                    }
                }
            }

        }

        /// <summary>
        /// Mirrors LoadComputeShader, but loads into the pixel-shader slot for the given ID.
        /// </summary>
        public unsafe void LoadPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer)
        {
            using SelfHandle self = AcquireSelfHandle();
            
            fixed (ShaderID* pShaderID = &shaderID)
            {
                fixed (byte* pShaderBuffer = &shaderBuffer.GetPinnableReference())
                {
                    using (EnterFactoryLock())
                    {
                        HRESULT hr = self.pD2D1EffectContext2->LoadPixelShader(
                            (Guid*)pShaderID,
                            pShaderBuffer,
                            (uint)shaderBuffer.Length);

                        // The check runs before the fixed scopes end, so the bytecode pointer is
                        // still valid when it is inspected.
                        ThrowOnLoadShaderError(hr, pShaderBuffer, shaderBuffer.Length);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            // Construction fails for a disposed object, so every public method checks disposal
            // before touching the native pointer.
            return new SelfHandle(this);
        }

        /// <summary>
        /// A stack-only guard. It yields the native pointer without an AddRef and keeps the wrapper
        /// reachable until it is disposed.
        /// </summary>
        protected readonly unsafe ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1EffectContext2 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1EffectContext2 self)
            {
                // Runs before the reference is stored, so a handle never exists for a disposed
                // object.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public ID2D1EffectContext2* pD2D1EffectContext2
            {
                // No AddRef is done here, so the pointer is only valid while the handle's owner
                // stays alive.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1EffectContext2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper alive until the end of the using scope. Without this, the
                // object could be collected once only its raw native pointer was still in use.
                GC.KeepAlive(self);
            }
        }

        internal static unsafe D2D1EffectContext2 Create(ID2D1EffectContext2* pObject)
        {
            // Creates a wrapper directly from a pointer that is already typed as
            // ID2D1EffectContext2.
            return new D2D1EffectContext2(pObject);
        }

        internal static unsafe D2D1EffectContext2? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1EffectContext2> spObject = default;

            // QueryInterface either yields the interface or fails, and failure becomes a null
            // return instead of an exception. The local smart pointer is released when the method
            // returns.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1EffectContext2>(), (void**)spObject.GetAddressOf());
            return hr.SUCCEEDED
                ? Create(spObject)
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1EffectContext2* pObject, ObjectRefProxyOptions proxyOptions)
        {
            // Builds the proxy type around an existing object reference and the native pointer.
            return new PaintDotNet.Direct2D1.Proxies.D2D1EffectContext2Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1EffectContext2> spObject = default;

            // On a successful QueryInterface the typed pointer goes to CreateProxy; otherwise null
            // is returned. The local smart pointer is released at return in both cases.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1EffectContext2>(), (void**)spObject.GetAddressOf());
            return hr.SUCCEEDED
                ? CreateProxy(innerRef, (ID2D1EffectContext2*)spObject, proxyOptions)
                : null;
        }

        /// <summary>
        /// The explicit interface members forward straight to the public methods, passing
        /// in-parameters by reference without copying.
        /// </summary>
        IBlendTransform IDeviceEffectContext.CreateBlendTransform(int inputCount, in BlendDescription blendDescription) => CreateBlendTransform(inputCount, in blendDescription);

        void IDeviceEffectContext.LoadComputeShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer) => LoadComputeShader(in shaderID, shaderBuffer);

        void IDeviceEffectContext.LoadPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBuffer) => LoadPixelShader(in shaderID, shaderBuffer);

        bool IDeviceEffectContext.IsShaderLoaded(in ShaderID shaderID) => IsShaderLoaded(in shaderID);

        IResourceTexture? IDeviceEffectContext.CreateResourceTexture(in Guid? resourceID, in ResourceTextureProperties resourceTextureProperties, ExtentPtr<byte> data, ResourceTextureStrides? dataStrides) => CreateResourceTexture(in resourceID, in resourceTextureProperties, data, dataStrides);

        IResourceTexture? IDeviceEffectContext.FindResourceTexture(in Guid resourceID) => FindResourceTexture(in resourceID);

        IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID) => CreateEffect(in effectID);
    }
}
