// Stand-in for the TerraFX.Interop.Windows / TerraFX.Interop.WinRT packages, written by hand: the
// dispatcher queue controller of DispatcherQueue.h and windows.system.h, which PaintDotNet.Threading's
// DispatcherQueueHelpers creates for a thread; gen/gen.py reads no declarations inside the C++
// ABI namespaces of the WinRT headers. Slot order and IID from windows.system.h.
#pragma warning disable CS1591

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.WinRT
{
    /// <summary>The <c>ABI::Windows::System::IDispatcherQueueController</c> interface (windows.system.h).</summary>
    [Guid("22F34E66-50DB-4E36-A98D-61C01B384D20")]
    [NativeInheritance("IInspectable")]
    public unsafe partial struct IDispatcherQueueController : IDispatcherQueueController.Interface, INativeGuid
    {
        public static ref readonly Guid IID_IDispatcherQueueController
        {
            get
            {
                ReadOnlySpan<byte> data = [0x66, 0x4E, 0xF3, 0x22, 0xDB, 0x50, 0x36, 0x4E, 0xA9, 0x8D, 0x61, 0xC0, 0x1B, 0x38, 0x4D, 0x20];
                return ref Unsafe.As<byte, Guid>(ref MemoryMarshal.GetReference(data));
            }
        }

        static Guid* INativeGuid.NativeGuid => (Guid*)Unsafe.AsPointer(ref Unsafe.AsRef(in IID_IDispatcherQueueController));

        public void** lpVtbl;

        [VtblIndex(0)]
        public HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            return (HRESULT)((delegate* unmanaged[MemberFunction]<IDispatcherQueueController*, Guid*, void**, int>)(lpVtbl[0]))((IDispatcherQueueController*)Unsafe.AsPointer(ref this), riid, ppvObject);
        }

        [VtblIndex(1)]
        public uint AddRef()
        {
            return ((delegate* unmanaged[MemberFunction]<IDispatcherQueueController*, uint>)(lpVtbl[1]))((IDispatcherQueueController*)Unsafe.AsPointer(ref this));
        }

        [VtblIndex(2)]
        public uint Release()
        {
            return ((delegate* unmanaged[MemberFunction]<IDispatcherQueueController*, uint>)(lpVtbl[2]))((IDispatcherQueueController*)Unsafe.AsPointer(ref this));
        }

        public interface Interface : IInspectable.Interface
        {
        }
    }
}

namespace TerraFX.Interop.Windows
{
    public static unsafe partial class Windows
    {
        /// <summary>CreateDispatcherQueueController, from CoreMessaging (DispatcherQueue.h).</summary>
        [DllImport("CoreMessaging", ExactSpelling = true)]
        public static extern HRESULT CreateDispatcherQueueController(DispatcherQueueOptions options, TerraFX.Interop.WinRT.IDispatcherQueueController** dispatcherQueueController);
    }
}
