using System;
using System.Threading;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

/// <summary>
/// The native side of the wrapper: it takes a reference on the object it is given and gives it
/// back once on disposal, with the memory pressure reported for it.
/// </summary>
internal partial class ComObjectRef
{
    internal unsafe ComObjectRef(IUnknown* pObject)
    {
        if (pObject == null)
        {
            throw new ArgumentNullException(nameof(pObject));
        }

        // The wrapper owns one reference of its own; FinalizeSetNativeObjectFinish gives exactly that one back.
        pObject->AddRef();
        m_pObject = pObject;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Releases the native object (both dispose paths end here). The field is cleared first, so a
    /// second call does nothing.
    /// </summary>
    private unsafe void FinalizeSetNativeObjectFinish()
    {
        IUnknown* pObject = m_pObject;
        m_pObject = null;

        try
        {
            if (pObject != null)
            {
                OnBeforeFinalRelease();
                try
                {
                    pObject->Release();
                }
                finally
                {
                    OnAfterFinalRelease();
                }
            }
        }
        finally
        {
            // The exchange zeroes the total, so the pressure is removed only once.
            long pressure = Interlocked.Exchange(ref m_qwMemoryPressure, 0L);
            if (pressure > 0L)
            {
                GCUtil.RemoveMemoryPressure(pressure);
            }
        }
    }
}
