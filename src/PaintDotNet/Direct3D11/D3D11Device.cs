/*
 * Wraps a native ID3D11Device pointer and turns its calls into managed ones. Each instance method
 * takes a SelfHandle for the call, which throws if the wrapper is disposed and keeps it reachable.
 * It then converts managed descriptions to native ones, mostly by Unsafe.BitCast, which requires
 * equal sizes. Next it calls the device and turns a failed HRESULT into an exception through
 * ThrowOnError. Output pointers land in ComPtr locals, which release their reference when the
 * using scope ends. The result is then wrapped by ComObjectRef.CreateRef. The static factories
 * build plain wrappers or proxies from a native pointer, with or without QueryInterface, and
 * TryCreate creates a device from scratch.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using NativeID3D11Device = TerraFX.Interop.DirectX.ID3D11Device;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// Managed wrapper over ID3D11Device: it creates the resources, views, shaders and states of the
    /// device and answers its capability queries. Each numbered subclass adds the members of the
    /// matching interface version.
    /// </summary>
    [ComObjectRefImpl<NativeID3D11Device>]
    internal unsafe class D3D11Device
        : ComObjectRef,
          ID3D11Device
    {
        /// <summary>
        /// The base class stores the pointer as IUnknown; the typed pointer is recovered by cast in
        /// SelfHandle.
        /// </summary>
        public D3D11Device(NativeID3D11Device* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Hides the base AcquireSelfHandle so code in this class gets the handle that exposes the
        /// typed device pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11Device Create(NativeID3D11Device* pObject) => new(pObject);

        /// <summary>
        /// Returns null when the object does not implement ID3D11Device, instead of throwing.
        /// </summary>
        internal static D3D11Device? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<NativeID3D11Device> pObject = default;
            // On success QueryInterface writes an added reference into pObject. The using releases
            // that reference on return, once Create has built the wrapper. On failure, such as
            // E_NOINTERFACE, null is returned.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, NativeID3D11Device* pObject, ObjectRefProxyOptions proxyOptions)
        {
            // The proxy receives both the native pointer and the reference it stands in for.
            return new D3D11DeviceProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<NativeID3D11Device> pObject = default;
            // Same query as TryCreate, but on success the result is a proxy bound to innerRef
            // instead of a plain wrapper.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Creates a device on the adapter (or, with none, on the default adapter of the driver
        /// type), trying the feature levels in the order given. On failure the device is null and
        /// the result carries the HRESULT; nothing is thrown.
        /// </summary>
        public static InteropErrorInfo TryCreate(
            IDxgiAdapter? adapter,
            D3DDriverType driverType,
            D3D11CreateDeviceFlag flags,
            ReadOnlySpan<D3DFeatureLevel> featureLevels,
            out ID3D11Device? device,
            out D3DFeatureLevel featureLevel)
        {
            // Set before any early return, so every failure path leaves device null and
            // featureLevel at its default.
            device = null;
            featureLevel = default;

            using ComPtr<IDXGIAdapter> pAdapter = default;
            // With no adapter, pAdapter stays null and a null adapter pointer is passed to
            // D3D11CreateDevice.
            if (adapter is not null)
            {
                HRESULT hrAdapter = ComObject.GetIUnknown<IDXGIAdapter>(adapter, pAdapter.GetAddressOf());
                if (hrAdapter.FAILED)
                {
                    // The adapter's HRESULT is returned unchanged, with 0 as the second value,
                    // before any device creation is attempted.
                    return new InteropErrorInfo(hrAdapter.Value, 0);
                }
            }

            // With an explicit adapter the driver type must be Unknown; the adapter decides.
            D3D_DRIVER_TYPE nativeDriverType = adapter is not null ? D3D_DRIVER_TYPE.D3D_DRIVER_TYPE_UNKNOWN : (D3D_DRIVER_TYPE)driverType;

            using ComPtr<NativeID3D11Device> pDevice = default;
            D3D_FEATURE_LEVEL nativeFeatureLevel;
            HRESULT hr;
            // Pinning an empty span yields a null pointer, so an empty featureLevels with count 0
            // lets D3D11CreateDevice fall back to its own default list.
            fixed (D3DFeatureLevel* pFeatureLevels = featureLevels)
            {
                // The managed feature level values are reinterpreted in place as
                // D3D_FEATURE_LEVEL, so both enums must share size and values. The final null asks
                // for no immediate context here; ImmediateContext fetches it later.
                hr = DirectX.D3D11CreateDevice(
                    pAdapter.Get(),
                    nativeDriverType,
                    HMODULE.NULL,
                    (uint)flags,
                    (D3D_FEATURE_LEVEL*)pFeatureLevels,
                    (uint)featureLevels.Length,
                    DirectX.D3D11_SDK_VERSION,
                    pDevice.GetAddressOf(),
                    &nativeFeatureLevel,
                    null);
            }

            // A failed HRESULT leaves device and featureLevel as set above and carries the code
            // back to the caller.
            if (hr.FAILED)
            {
                return new InteropErrorInfo(hr.Value, 0);
            }

            // Runs only after success; the ComPtr still releases its own reference when the method
            // returns.
            device = ComObjectRef.CreateRef<ID3D11Device>(pDevice.Get());
            featureLevel = (D3DFeatureLevel)nativeFeatureLevel;
            // The success HRESULT is returned as is, so callers can see a success code other than
            // zero.
            return new InteropErrorInfo(hr.Value, 0);
        }

        public D3D11CreateDeviceFlag CreationFlags
        {
            get
            {
                using SelfHandle self = AcquireSelfHandle();
                // The raw flag bits are cast straight to D3D11CreateDeviceFlag, so bits without a
                // named member survive the cast.
                return (D3D11CreateDeviceFlag)self.pD3D11Device->GetCreationFlags();
            }
        }

        public D3DFeatureLevel FeatureLevel
        {
            get
            {
                using SelfHandle self = AcquireSelfHandle();
                return (D3DFeatureLevel)self.pD3D11Device->GetFeatureLevel();
            }
        }

        public ID3D11DeviceContext ImmediateContext
        {
            get
            {
                using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext> pContext = default;
                // The handle is closed before wrapping, since only pContext, which owns a
                // reference, is needed afterwards.
                using (SelfHandle self = AcquireSelfHandle())
                {
                    // GetImmediateContext has no HRESULT; it writes an added reference into
                    // pContext, which the ComPtr releases at the end of the getter.
                    self.pD3D11Device->GetImmediateContext(pContext.GetAddressOf());
                }

                return ComObjectRef.CreateRef<ID3D11DeviceContext>(pContext.Get());
            }
        }

        /// <summary>
        /// The data span is the feature's own struct seen as bytes: input fields are read from it and
        /// the answer is written back into it.
        /// </summary>
        public void CheckFeatureSupport(D3D11Feature feature, Span<byte> data)
        {
            using SelfHandle self = AcquireSelfHandle();
            // The span's byte length is passed as the struct size. A length that does not match
            // the feature's struct makes the native call fail, and ThrowOnError throws.
            fixed (byte* pData = data)
            {
                self.pD3D11Device->CheckFeatureSupport((D3D11_FEATURE)feature, pData, (uint)data.Length).ThrowOnError();
            }
        }

        public D3D11FormatSupport CheckFormatSupport(DxgiFormat dxgiFormat)
        {
            using SelfHandle self = AcquireSelfHandle();
            uint support;
            // On failure ThrowOnError throws before support is read, so an unset value is never
            // returned.
            self.pD3D11Device->CheckFormatSupport((DXGI_FORMAT)dxgiFormat, &support).ThrowOnError();
            return (D3D11FormatSupport)support;
        }

        /// <summary>
        /// 0 means the format does not support that sample count.
        /// </summary>
        public int CheckMultisampleQualityLevels(DxgiFormat format, int sampleCount)
        {
            using SelfHandle self = AcquireSelfHandle();
            uint levels;
            // A negative sampleCount becomes a very large uint here; for example, -1 becomes
            // 4294967295.
            self.pD3D11Device->CheckMultisampleQualityLevels((DXGI_FORMAT)format, (uint)sampleCount, &levels).ThrowOnError();
            return (int)levels;
        }

        public DxgiError GetDeviceRemovedReason()
        {
            using SelfHandle self = AcquireSelfHandle();
            // The HRESULT bits are returned as a DxgiError without throwing; zero means the device
            // was not removed.
            return (DxgiError)self.pD3D11Device->GetDeviceRemovedReason().Value;
        }

        public ID3D11Buffer CreateBuffer(in D3D11BufferDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
        {
            // BitCast copies the managed description bit for bit and throws if the two struct
            // sizes differ.
            D3D11_BUFFER_DESC nativeDesc = Unsafe.BitCast<D3D11BufferDesc, D3D11_BUFFER_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Buffer> pBuffer = default;
            // initialData stays pinned for the whole native call, and InitialData turns an empty
            // span into a null pointer so the buffer is created without contents.
            using (SelfHandle self = AcquireSelfHandle())
            fixed (D3D11SubresourceData* pInitialData = initialData)
            {
                self.pD3D11Device->CreateBuffer(&nativeDesc, InitialData(pInitialData, initialData.Length), pBuffer.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11Buffer>(pBuffer.Get());
        }

        public ID3D11Texture1D CreateTexture1D(in D3D11Texture1DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
        {
            // Same path as CreateBuffer: bit copy of the description, pinned initial data, throw
            // on failure, then wrap the texture.
            D3D11_TEXTURE1D_DESC nativeDesc = Unsafe.BitCast<D3D11Texture1DDesc, D3D11_TEXTURE1D_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Texture1D> pTexture = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (D3D11SubresourceData* pInitialData = initialData)
            {
                self.pD3D11Device->CreateTexture1D(&nativeDesc, InitialData(pInitialData, initialData.Length), pTexture.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11Texture1D>(pTexture.Get());
        }

        public ID3D11Texture2D CreateTexture2D(in D3D11Texture2DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
        {
            // As with the 1D texture, an empty initialData creates the texture without initial
            // contents.
            D3D11_TEXTURE2D_DESC nativeDesc = Unsafe.BitCast<D3D11Texture2DDesc, D3D11_TEXTURE2D_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Texture2D> pTexture = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (D3D11SubresourceData* pInitialData = initialData)
            {
                self.pD3D11Device->CreateTexture2D(&nativeDesc, InitialData(pInitialData, initialData.Length), pTexture.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11Texture2D>(pTexture.Get());
        }

        public ID3D11Texture3D CreateTexture3D(in D3D11Texture3DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
        {
            // Same pattern again for a 3D texture.
            D3D11_TEXTURE3D_DESC nativeDesc = Unsafe.BitCast<D3D11Texture3DDesc, D3D11_TEXTURE3D_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Texture3D> pTexture = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (D3D11SubresourceData* pInitialData = initialData)
            {
                self.pD3D11Device->CreateTexture3D(&nativeDesc, InitialData(pInitialData, initialData.Length), pTexture.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11Texture3D>(pTexture.Get());
        }

        /// <summary>
        /// A null description makes a view of the whole resource in its own format.
        /// </summary>
        public ID3D11UnorderedAccessView CreateUnorderedAccessView(ID3D11Resource resource, in D3D11UnorderedAccessViewDesc? desc)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            // Unwraps the managed resource to its native pointer; a failure throws before the
            // device is touched.
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            // Starts zeroed so fields not set below stay zero; it is only passed to the device
            // when desc has a value.
            D3D11_UNORDERED_ACCESS_VIEW_DESC nativeDesc = default;
            if (desc is D3D11UnorderedAccessViewDesc d)
            {
                nativeDesc.Format = (DXGI_FORMAT)d.Format;
                nativeDesc.ViewDimension = (D3D11_UAV_DIMENSION)d.ViewDimension;
                // Only the union member that matches the dimension is filled. For example,
                // Texture2D copies just the Texture2D member, and an unlisted dimension leaves the
                // whole union zero.
                switch (d.ViewDimension)
                {
                    case D3D11UavDimension.Buffer:
                        nativeDesc.Buffer = Unsafe.BitCast<D3D11BufferUav, D3D11_BUFFER_UAV>(d.Buffer);
                        break;
                    case D3D11UavDimension.Texture1D:
                        nativeDesc.Texture1D = Unsafe.BitCast<D3D11Texture1DUav, D3D11_TEX1D_UAV>(d.Texture1D);
                        break;
                    case D3D11UavDimension.Texture1DArray:
                        nativeDesc.Texture1DArray = Unsafe.BitCast<D3D11Texture1DArrayUav, D3D11_TEX1D_ARRAY_UAV>(d.Texture1DArray);
                        break;
                    case D3D11UavDimension.Texture2D:
                        nativeDesc.Texture2D = Unsafe.BitCast<D3D11Texture2DUav, D3D11_TEX2D_UAV>(d.Texture2D);
                        break;
                    case D3D11UavDimension.Texture2DArray:
                        nativeDesc.Texture2DArray = Unsafe.BitCast<D3D11Texture2DArrayUav, D3D11_TEX2D_ARRAY_UAV>(d.Texture2DArray);
                        break;
                    case D3D11UavDimension.Texture3D:
                        nativeDesc.Texture3D = Unsafe.BitCast<D3D11Texture3DUav, D3D11_TEX3D_UAV>(d.Texture3D);
                        break;
                }
            }

            using ComPtr<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView> pView = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                // A null description is passed as a null pointer, and the device then derives the
                // view from the resource itself.
                self.pD3D11Device->CreateUnorderedAccessView(pResource.Get(), desc.HasValue ? &nativeDesc : null, pView.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11UnorderedAccessView>(pView.Get());
        }

        public ID3D11ShaderResourceView CreateShaderResourceView(ID3D11Resource resource)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11ShaderResourceView> pView = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                // Always passes a null description, so format and range come from the resource.
                self.pD3D11Device->CreateShaderResourceView(pResource.Get(), null, pView.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11ShaderResourceView>(pView.Get());
        }

        public ID3D11RenderTargetView CreateRenderTargetView(ID3D11Resource resource)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11RenderTargetView> pView = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                // Same as CreateShaderResourceView: null description, view shaped by the resource.
                self.pD3D11Device->CreateRenderTargetView(pResource.Get(), null, pView.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11RenderTargetView>(pView.Get());
        }

        public ID3D11DepthStencilView CreateDepthStencilView(ID3D11Resource resource)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilView> pView = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                // Same null-description pattern for a depth-stencil view.
                self.pD3D11Device->CreateDepthStencilView(pResource.Get(), null, pView.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11DepthStencilView>(pView.Get());
        }

        /// <summary>
        /// The semantic names are copied to NUL-terminated ANSI strings that live until the call
        /// returns.
        /// </summary>
        public ID3D11InputLayout CreateInputLayout(ReadOnlySpan<D3D11InputElementDesc> inputElements, ReadOnlySpan<byte> shaderBytecodeWithInputSignature)
        {
            int count = inputElements.Length;
            // At least one slot is allocated so pinning gives a valid pointer even with zero
            // elements. The count passed to the device is still the real count, 0.
            D3D11_INPUT_ELEMENT_DESC[] nativeElements = new D3D11_INPUT_ELEMENT_DESC[Math.Max(1, count)];
            // Holds every allocated name so finally can free them. Slots not reached before an
            // exception remain zero, and freeing a zero pointer does nothing.
            nint[] names = new nint[count];
            try
            {
                for (int i = 0; i < count; ++i)
                {
                    D3D11InputElementDesc element = inputElements[i];
                    // Each semantic name is copied to unmanaged memory as NUL-terminated ANSI, and
                    // the element points at that copy.
                    names[i] = Marshal.StringToHGlobalAnsi(element.SemanticName);
                    nativeElements[i].SemanticName = (sbyte*)names[i];
                    nativeElements[i].SemanticIndex = (uint)element.SemanticIndex;
                    nativeElements[i].Format = (DXGI_FORMAT)element.Format;
                    nativeElements[i].InputSlot = (uint)element.InputSlot;
                    nativeElements[i].AlignedByteOffset = (uint)element.AlignedByteOffset;
                    nativeElements[i].InputSlotClass = (D3D11_INPUT_CLASSIFICATION)element.InputSlotClass;
                    nativeElements[i].InstanceDataStepRate = (uint)element.InstanceDataStepRate;
                }

                using ComPtr<TerraFX.Interop.DirectX.ID3D11InputLayout> pLayout = default;
                using (SelfHandle self = AcquireSelfHandle())
                fixed (D3D11_INPUT_ELEMENT_DESC* pElements = nativeElements)
                fixed (byte* pBytecode = shaderBytecodeWithInputSignature)
                {
                    // count, not the array length, tells the device how many elements to read.
                    // With zero inputs the extra slot is ignored.
                    self.pD3D11Device->CreateInputLayout(pElements, (uint)count, pBytecode, (nuint)shaderBytecodeWithInputSignature.Length, pLayout.GetAddressOf()).ThrowOnError();
                }

                // The wrapper is created inside try, so the names are freed only after the native
                // call has finished with them.
                return ComObjectRef.CreateRef<ID3D11InputLayout>(pLayout.Get());
            }
            finally
            {
                foreach (nint name in names)
                {
                    Marshal.FreeHGlobal(name);
                }
            }
        }

        public ID3D11VertexShader CreateVertexShader(ReadOnlySpan<byte> shaderBytecode)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11VertexShader> pShader = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (byte* pBytecode = shaderBytecode)
            {
                // Passes no class linkage, so the shader is created without one.
                self.pD3D11Device->CreateVertexShader(pBytecode, (nuint)shaderBytecode.Length, null, pShader.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11VertexShader>(pShader.Get());
        }

        public ID3D11PixelShader CreatePixelShader(ReadOnlySpan<byte> shaderBytecode)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11PixelShader> pShader = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (byte* pBytecode = shaderBytecode)
            {
                self.pD3D11Device->CreatePixelShader(pBytecode, (nuint)shaderBytecode.Length, null, pShader.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11PixelShader>(pShader.Get());
        }

        public ID3D11ComputeShader CreateComputeShader(ReadOnlySpan<byte> shaderBytecode)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11ComputeShader> pShader = default;
            using (SelfHandle self = AcquireSelfHandle())
            fixed (byte* pBytecode = shaderBytecode)
            {
                self.pD3D11Device->CreateComputeShader(pBytecode, (nuint)shaderBytecode.Length, null, pShader.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11ComputeShader>(pShader.Get());
        }

        public ID3D11BlendState CreateBlendState(in D3D11BlendDesc desc)
        {
            // Unlike the creators above, the state creators take no initial data or resource; only
            // the bit-copied description is sent.
            D3D11_BLEND_DESC nativeDesc = Unsafe.BitCast<D3D11BlendDesc, D3D11_BLEND_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11BlendState> pState = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                self.pD3D11Device->CreateBlendState(&nativeDesc, pState.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11BlendState>(pState.Get());
        }

        public ID3D11DepthStencilState CreateDepthStencilState(in D3D11DepthStencilDesc desc)
        {
            // Bit copy of the depth-stencil description, then the same create, throw and wrap
            // sequence.
            D3D11_DEPTH_STENCIL_DESC nativeDesc = Unsafe.BitCast<D3D11DepthStencilDesc, D3D11_DEPTH_STENCIL_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilState> pState = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                self.pD3D11Device->CreateDepthStencilState(&nativeDesc, pState.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11DepthStencilState>(pState.Get());
        }

        public ID3D11RasterizerState CreateRasterizerState(in D3D11RasterizerDesc desc)
        {
            // Bit copy of the rasterizer description, then the same create, throw and wrap
            // sequence.
            D3D11_RASTERIZER_DESC nativeDesc = Unsafe.BitCast<D3D11RasterizerDesc, D3D11_RASTERIZER_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RasterizerState> pState = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                self.pD3D11Device->CreateRasterizerState(&nativeDesc, pState.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11RasterizerState>(pState.Get());
        }

        public ID3D11SamplerState CreateSamplerState(in D3D11SamplerDesc desc)
        {
            // Bit copy of the sampler description, then the same create, throw and wrap sequence.
            D3D11_SAMPLER_DESC nativeDesc = Unsafe.BitCast<D3D11SamplerDesc, D3D11_SAMPLER_DESC>(desc);
            using ComPtr<TerraFX.Interop.DirectX.ID3D11SamplerState> pState = default;
            using (SelfHandle self = AcquireSelfHandle())
            {
                self.pD3D11Device->CreateSamplerState(&nativeDesc, pState.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<ID3D11SamplerState>(pState.Get());
        }

        /// <summary>
        /// D3D11SubresourceData has the layout of D3D11_SUBRESOURCE_DATA; no entries means no initial
        /// data (a null pointer).
        /// </summary>
        private static D3D11_SUBRESOURCE_DATA* InitialData(D3D11SubresourceData* pData, int count)
        {
            // Example: a span of three entries passes the pinned pointer unchanged, while an empty
            // span passes null regardless of pData.
            return count == 0 ? null : (D3D11_SUBRESOURCE_DATA*)pData;
        }

        /// <summary>
        /// Scoped access to the native pointer for the length of one call: the constructor throws if
        /// the wrapper is disposed, and Dispose keeps the wrapper reachable until the call is done.
        /// </summary>
        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            /// <summary>
            /// The wrapper whose native pointer is borrowed; holding it here is what Dispose keeps
            /// alive.
            /// </summary>
            private readonly D3D11Device self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Device self)
            {
                // Checking before storing means a disposed wrapper never yields a handle, so no
                // call reaches a released pointer through it.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// No reference is added, so the pointer is valid only while the handle is alive.
            /// </summary>
            public NativeID3D11Device* pD3D11Device
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (NativeID3D11Device*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until this point, so it cannot be finalized while a
                // native call made through the pointer is still running.
                GC.KeepAlive(self);
            }
        }
    }
}
