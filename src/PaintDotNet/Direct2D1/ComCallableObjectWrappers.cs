/*
 * Exposes managed IComputeInfo and IComputeTransform objects to native Direct2D as
 * ID2D1ComputeInfo and ID2D1ComputeTransform wrappers. Calls shared with the render-info and
 * transform interfaces are forwarded to static helpers on CD2D1RenderInfoCcw and
 * CD2D1TransformCcw. The remaining calls unwrap native pointers into managed references and hand
 * them to the object from GetObject. Every exception is caught, recorded with ExceptionTunnel, and
 * returned as its HResult. Each struct registers its own factory when the module loads.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.InteropServices;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using static TerraFX.Interop.Windows.Windows;
using ComObject = PaintDotNet.Interop.ComObject;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1ComputeInfo, IComputeInfo>]
internal unsafe partial struct CD2D1ComputeInfoCcw
:
    ID2D1ComputeInfo.Interface,
    INativeGuid,
    IComCallableWrapper<IComputeInfo>
{
    /// <summary>
    /// Passing this struct by reference lets the shared helper reach the same wrapped object that
    /// GetObject returns here.
    /// </summary>
    public HRESULT SetInputDescription(
        uint inputIndex,
        D2D1_INPUT_DESCRIPTION inputDescription)
        => CD2D1RenderInfoCcw.SetInputDescriptionImpl(ref this, inputIndex, inputDescription);

    public HRESULT SetOutputBuffer(
        D2D1_BUFFER_PRECISION bufferPrecision,
        D2D1_CHANNEL_DEPTH channelDepth)
        => CD2D1RenderInfoCcw.SetOutputBufferImpl(ref this, bufferPrecision, channelDepth);

    public void SetCached(
        BOOL isCached)
        => CD2D1RenderInfoCcw.SetCachedImpl(ref this, isCached);

    public void SetInstructionCountHint(
        uint instructionCount)
        => CD2D1RenderInfoCcw.SetInstructionCountHintImpl(ref this, instructionCount);

    public HRESULT SetComputeShaderConstantBuffer(
        byte* buffer,
        uint bufferCount)
    {
        try
        {
            // A zero count allows a null buffer, since a span of length zero over a null pointer
            // is simply empty.
            if (bufferCount != 0)
            {
                Validate.IsNotNull(buffer);
            }

            // The checked cast throws OverflowException for counts above int.MaxValue, such as
            // 3,000,000,000. The catch below turns that exception into its HResult.
            GetObject().SetComputeShaderConstantBuffer(new ReadOnlySpan<byte>(buffer, checked((int)bufferCount)));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is recorded before only its HResult crosses back to native code, so
            // its details are not lost.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT SetResourceTexture(
        uint textureIndex,
        ID2D1ResourceTexture* resourceTexture)
    {
        try
        {
            // A null texture is rejected here, so the wrapped object never receives a null
            // reference.
            Validate.IsNotNull(resourceTexture);
            using IResourceTexture resourceTextureObject = ComObjectRef.CreateRef<IResourceTexture>(resourceTexture)
                .NotNull();

            // Native indices are unsigned, and the checked cast makes any index above int.MaxValue
            // fail instead of turning negative.
            GetObject().SetResourceTexture(
                checked((int)textureIndex),
                resourceTextureObject);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Running as a module initializer makes the factory available before any wrapper of this type
    /// can be requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        var thisCcwIid = __uuidof<ID2D1ComputeInfo>();
        // The ID2D1RenderInfo IID is registered together with this wrapper's own IID.
        var copyCtorIids = new Guid[]
        {
            __uuidof<ID2D1RenderInfo>(),
        };
        ComObject.RegisterCcwFactory<CD2D1ComputeInfoCcw, IComputeInfo>(thisCcwIid, copyCtorIids);
    }
}

[ComCallableWrapperImpl<ID2D1ComputeTransform, IComputeTransform>]
internal unsafe partial struct CD2D1ComputeTransformCcw
:
    ID2D1ComputeTransform.Interface,
    INativeGuid,
    IComCallableWrapper<IComputeTransform>
{
    public uint GetInputCount() => CD2D1TransformCcw.GetInputCountImpl(ref this);

    public HRESULT MapInputRectsToOutputRect(
        RECT* pInputRCs,
        RECT* pInputOpaqueSubRCs,
        uint inputRCCount,
        RECT* pOutputRC,
        RECT* pOutputOpaqueSubRC) => CD2D1TransformCcw.MapInputRectsToOutputRectImpl(
            ref this,
            pInputRCs,
            pInputOpaqueSubRCs,
            inputRCCount,
            pOutputRC,
            pOutputOpaqueSubRC);

    /// <summary>
    /// The invalid rectangle arrives by value, and the result is written through the output
    /// pointer.
    /// </summary>
    public HRESULT MapInvalidRect(uint inputIndex, RECT invalidInputRect, RECT* pInvalidOutputRect) =>
        CD2D1TransformCcw.MapInvalidRectImpl(ref this, inputIndex, invalidInputRect, pInvalidOutputRect);

    public HRESULT MapOutputRectToInputRects(RECT* pOutputRect, RECT* pInputRects, uint inputRectsCount) =>
        CD2D1TransformCcw.MapOutputRectToInputRectsImpl(ref this, pOutputRect, pInputRects, inputRectsCount);

    public HRESULT SetComputeInfo(ID2D1ComputeInfo* pComputeInfo)
    {
        try
        {
            Validate.IsNotNull(pComputeInfo);

            IComputeTransform thisObject = GetObject();
            using IComputeInfo computeInfo = ComObjectRef.CreateRef<IComputeInfo>(pComputeInfo)
                .NotNull();

            // This check runs before SetComputeInfo, so if it throws, the transform never receives
            // the info.
            D2D1ThreadUnsafeObject.EnsureBoundToStapledFactory(computeInfo, thisObject);

            GetObject().SetComputeInfo(computeInfo);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        var thisCcwIid = __uuidof<ID2D1ComputeTransform>();
        // Both transform-level IIDs are registered together with the compute-transform IID.
        Guid[] copyCtorIids = [__uuidof<ID2D1Transform>(), __uuidof<ID2D1TransformNode>()];
        ComObject.RegisterCcwFactory<CD2D1ComputeTransformCcw, IComputeTransform>(thisCcwIid, copyCtorIids);
    }
}
