/*
 * Declares Direct2D's multithread lock. Enter and Leave must be paired around protected work, and
 * IsMultithreadProtected reports whether the lock is in effect.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Multithread>]
public unsafe interface IDirect2DMultithread
    : IInternalImpl, PaintDotNet.ComponentModel.IObjectRef
{
    bool IsMultithreadProtected { get; }

    void Enter();
    void Leave();
}
