using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
namespace PaintDotNet.Direct2D1;
[ComCallableWrapperImpl<ID2D1DrawInfo, IDrawInfo>()]
internal unsafe partial struct CD2D1DrawInfoCcw
    : ID2D1DrawInfo.Interface,
      ID2D1RenderInfo.Interface,
      IUnknown.Interface,
      TerraFX.Interop.INativeGuid,
      IComCallableWrapper<IDrawInfo>,
      IComGetObject<IDrawInfo>
{
    private GeneratedFields generatedFields;
    public HRESULT SetInputDescription(uint inputIndex, D2D1_INPUT_DESCRIPTION inputDescription)
    {
        return CD2D1RenderInfoCcw.SetInputDescriptionImpl<CD2D1DrawInfoCcw>(
            ref this,
            inputIndex,
            inputDescription);
    }
    public HRESULT SetOutputBuffer(D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        return CD2D1RenderInfoCcw.SetOutputBufferImpl<CD2D1DrawInfoCcw>(
            ref this,
            bufferPrecision,
            channelDepth);
    }
    public void SetCached(BOOL isCached)
    {
        CD2D1RenderInfoCcw.SetCachedImpl<CD2D1DrawInfoCcw>(
            ref this,
            isCached);
    }
    public void SetInstructionCountHint(uint instructionCount)
    {
        CD2D1RenderInfoCcw.SetInstructionCountHintImpl<CD2D1DrawInfoCcw>(
            ref this,
            instructionCount);
    }
    public HRESULT SetPixelShaderConstantBuffer(byte* buffer, uint bufferCount)
    {
        try
        {
            if (bufferCount != 0)
            {
                Validate.IsNotNull(buffer);
            }
            GetObject().SetPixelShaderConstantBuffer(new ReadOnlySpan<byte>(buffer, checked((int)bufferCount)));
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    public HRESULT SetResourceTexture(uint textureIndex, ID2D1ResourceTexture* resourceTexture)
    {
        try
        {
            Validate.IsNotNull(resourceTexture);
            using var @object = ComObjectRef
                .CreateRef<IResourceTexture>(resourceTexture)
                .NotNull();
            GetObject().SetResourceTexture(checked((int)textureIndex), @object);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    public HRESULT SetVertexShaderConstantBuffer(byte* buffer, uint bufferCount)
    {
        return E.E_NOTIMPL;
    }
    public HRESULT SetVertexProcessing(
        ID2D1VertexBuffer* vertexBuffer,
        D2D1_VERTEX_OPTIONS vertexOptions,
        D2D1_BLEND_DESCRIPTION* blendDescription,
        D2D1_VERTEX_RANGE* vertexRange,
        Guid* vertexShader)
    {
        return E.E_NOTIMPL;
    }
    [ModuleInitializer]
    internal static void Register()
    {
        Guid ccwFactoryGuid = __uuidof<ID2D1DrawInfo>();
        Guid* additionalFactoryGuids = stackalloc Guid[]
        {
            __uuidof<ID2D1RenderInfo>(),
        };
        ComObject.RegisterCcwFactory<CD2D1DrawInfoCcw, IDrawInfo>(
            ccwFactoryGuid,
            new ReadOnlySpan<Guid>(additionalFactoryGuids, 1));
    }
    static Guid* TerraFX.Interop.INativeGuid.NativeGuid
        => NativeGuidHelper.GetIIDPointer<CD2D1DrawInfoCcw>();
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1DrawInfoCcw ccw;
        Unsafe.SkipInit(out ccw);
        return ((nint)(&ccw.generatedFields.vtblInternalIUnknown) - (nint)(&ccw)) / sizeof(byte);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1DrawInfoCcw* GetThisFromInternalIUnknownThis(CD2D1DrawInfoCcw* pInternalIUnknownThis)
    {
        return (CD2D1DrawInfoCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }
    public HRESULT Initialize(IUnknown* pUnkOuter, IDrawInfo @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
        return S.S_OK;
    }
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }
        if (this.generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1DrawInfoCcw* GetThis()
    {
        return (CD2D1DrawInfoCcw*)Unsafe.AsPointer(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDrawInfo GetObject()
    {
        return generatedFields.objectHandle.Target;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return generatedFields.pUnkOuter->AddRef();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return generatedFields.pUnkOuter->Release();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1DrawInfoCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1DrawInfoCcw* pThis)
    {
        return pThis->AddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1DrawInfoCcw* pThis)
    {
        return pThis->Release();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetInputDescription(CD2D1DrawInfoCcw* pThis, uint arg1, D2D1_INPUT_DESCRIPTION arg2)
    {
        return (int)pThis->SetInputDescription(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetOutputBuffer(CD2D1DrawInfoCcw* pThis, D2D1_BUFFER_PRECISION arg1, D2D1_CHANNEL_DEPTH arg2)
    {
        return (int)pThis->SetOutputBuffer(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static void SetCached(CD2D1DrawInfoCcw* pThis, BOOL arg1)
    {
        pThis->SetCached(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static void SetInstructionCountHint(CD2D1DrawInfoCcw* pThis, uint arg1)
    {
        pThis->SetInstructionCountHint(arg1);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetPixelShaderConstantBuffer(CD2D1DrawInfoCcw* pThis, byte* arg1, uint arg2)
    {
        return (int)pThis->SetPixelShaderConstantBuffer(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetResourceTexture(CD2D1DrawInfoCcw* pThis, uint arg1, ID2D1ResourceTexture* arg2)
    {
        return (int)pThis->SetResourceTexture(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetVertexShaderConstantBuffer(CD2D1DrawInfoCcw* pThis, byte* arg1, uint arg2)
    {
        return (int)pThis->SetVertexShaderConstantBuffer(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetPixelShader(CD2D1DrawInfoCcw* pThis, Guid* arg1, D2D1_PIXEL_OPTIONS arg2)
    {
        return (int)pThis->SetPixelShader(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetVertexProcessing(CD2D1DrawInfoCcw* pThis, ID2D1VertexBuffer* arg1, D2D1_VERTEX_OPTIONS arg2, D2D1_BLEND_DESCRIPTION* arg3, D2D1_VERTEX_RANGE* arg4, Guid* arg5)
    {
        return (int)pThis->SetVertexProcessing(arg1, arg2, arg3, arg4, arg5);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        var newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (newRefCount == 0)
        {
            FinalRelease();
        }
        return (uint)newRefCount;
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1DrawInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1DrawInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1DrawInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
    private struct GeneratedFields
    {
        public ID2D1DrawInfo.Vtbl<CD2D1DrawInfoCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1DrawInfoCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<IDrawInfo> objectHandle;
        public bool disposeObject;
        public int refCount;
    }
    private static readonly ID2D1DrawInfo.Vtbl<CD2D1DrawInfoCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1DrawInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
