/*
 * Exposes a lock over shared resources; each Enter must be matched by a Leave on the same thread.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("31e6e7bc-e0ff-4d46-8c64-a0a8c41c15d3")]
    public interface IMultithread
        : IObjectRef
    {
        bool IsMultithreadProtected { get; }

        void Enter();

        void Leave();
    }
}
