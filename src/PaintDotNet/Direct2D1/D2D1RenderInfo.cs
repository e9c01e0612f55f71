/*
 * Wraps a native ID2D1RenderInfo so callers can set caching, input descriptions, an
 * instruction-count hint and the output buffer format. Each setter first acquires a SelfHandle,
 * which checks the object isn't disposed, and then enters the factory lock. It holds both for the
 * duration of the native call, and they are released in reverse order when the method exits.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1RenderInfo>]
internal unsafe partial class D2D1RenderInfo
    : D2D1ThreadUnsafeObject,
    IRenderInfo,
    IInternalImpl<IDirect2DThreadUnsafe>
{
    public D2D1RenderInfo(ID2D1RenderInfo* pObject)
        : base((IUnknown*)(PID2D1RenderInfo)pObject)
    {
    }

    public void SetCached(
        bool isCached)
    {
        using SelfHandle self = AcquireSelfHandle();
        using var factoryLock = this.EnterFactoryLock();

        // The native SetCached returns no HRESULT, so there is nothing to check.
        self.pD2D1RenderInfo->SetCached((BOOL)isCached);
    }

    public void SetInputDescription(
        int inputIndex,
        InputDescription description)
    {
        using SelfHandle self = AcquireSelfHandle();
        using var factoryLock = this.EnterFactoryLock();

        // Unsafe.BitCast reinterprets the managed struct's bits as the native one, so both types
        // must have the same size and matching field layout.
        D2D1_INPUT_DESCRIPTION ds = Unsafe.BitCast<InputDescription, D2D1_INPUT_DESCRIPTION>(description);
        // checked makes a negative inputIndex throw OverflowException instead of wrapping to a
        // large unsigned index.
        self.pD2D1RenderInfo->SetInputDescription(checked((uint)inputIndex), ds)
            .ThrowOnError();
    }

    public void SetInstructionCountHint(
        int instructionCount)
    {
        using SelfHandle self = AcquireSelfHandle();
        using var factoryLock = this.EnterFactoryLock();

        // This cast is unchecked, so a negative count wraps, e.g. -1 becomes 4294967295; the
        // native call returns no HRESULT to check.
        self.pD2D1RenderInfo->SetInstructionCountHint((uint)instructionCount);
    }

    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        using SelfHandle self = AcquireSelfHandle();
        using var factoryLock = this.EnterFactoryLock();

        // Both enums are cast by numeric value, so their members must equal the corresponding
        // native D2D1 values.
        self.pD2D1RenderInfo->SetOutputBuffer((D2D1_BUFFER_PRECISION)bufferPrecision, (D2D1_CHANNEL_DEPTH)channelDepth)
            .ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1RenderInfo self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1RenderInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }

        public unsafe ID2D1RenderInfo* pD2D1RenderInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1RenderInfo*)self.DangerousGetNativeObjectNoAddRef();
        }
    }
}
