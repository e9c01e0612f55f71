/*
 * Holds the Direct2D multithread lock for the span of a using scope.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

internal ref struct D2D1MultithreadLockScope
    : IDisposable
{
    private unsafe ID2D1Multithread* pMultithread;

    public unsafe D2D1MultithreadLockScope(ID2D1Multithread* pMultithread)
    {
        Validate.IsNotNull(pMultithread);

        // AddRef keeps the object alive until Dispose has called Leave.
        pMultithread->AddRef();
        this.pMultithread = pMultithread;

        this.pMultithread->Enter();
    }

    public unsafe void Dispose()
    {
        // Because the pointer is cleared, a second Dispose on the same value does nothing.
        if (pMultithread is not null)
        {
            pMultithread->Leave();

            pMultithread->Release();
            pMultithread = null;
        }
    }
}
