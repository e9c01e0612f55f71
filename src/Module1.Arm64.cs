/*
 * Connects managed objects to native wrapper structs for the arm64 native layer and keeps the
 * module's load and unload bookkeeping. Native structs hold a GCHandle as a 64-bit value in their
 * first field: Alloc helpers store a new handle, Set and Get go through it, and Free releases it
 * and zeroes the field. AddRef and Release on derived wrappers are cast step by step to their base
 * until dtb or dtc is called on CFxErrorInfoObjectRefBase. InitializeLanguageSupport raises cyi,
 * which ReleaseLoadReference or OnAppDomainUnload lowers, and EnsureManagedHandle calls pair with
 * ReleaseManagedHandleRef.
 */
using System;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native;
using System.Diagnostics;
using PaintDotNet.Animation;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer.Native.arm64;
using NativeCppLayouts;
using PaintDotNet.SystemLayer.Native.arm64.Animation;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Direct2D1;
using PaintDotNet.SystemLayer.Native.arm64.DirectWrite;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;

internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the app
    /// domain, so native code may hold a pointer to it. The StateBlock and StateGuard fields come
    /// in numbered pairs, except the nineteenth and twentieth blocks, which have no guard, with the
    /// TransformStateHolder between them.
    /// </summary>
    [FixedAddressValueType]
    internal static a.NativeStateBlock FirstStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard FirstStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock SecondStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard SecondStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock ThirdStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard ThirdStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock FourthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard FourthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock FifthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard FifthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock SixthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard SixthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock SeventhStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard SeventhStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock EighthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard EighthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock NinthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard NinthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock TenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard TenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock EleventhStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard EleventhStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock TwelfthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard TwelfthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock ThirteenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard ThirteenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock FourteenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard FourteenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock FifteenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard FifteenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock SixteenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard SixteenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock SeventeenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard SeventeenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock EighteenthStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard EighteenthStateGuard;
    [FixedAddressValueType]
    internal static a.NativeStateBlock NineteenthStateBlock;
    [FixedAddressValueType]
    internal static a.TransformStateHolder TransformStateHolder;
    [FixedAddressValueType]
    internal static a.NativeStateBlock TwentiethStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateBlock TwentyFirstStateBlock;
    [FixedAddressValueType]
    internal static a.NativeStateGuard TwentyFirstStateGuard;
    /// <summary>
    /// Starts at 0; the first OnAppDomainUnload that finds RegistrationCount non-zero swaps in 1,
    /// and ResetExitFlagCounter sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitFlagCounter;
    /// <summary>
    /// Each of the four Progress fields has its own Reset method that writes
    /// default(global::b.Progress), so they are cleared one at a time, not together.
    /// </summary>
    [FixedAddressValueType]
    internal static global::b.Progress ProgressCurrent;
    [FixedAddressValueType]
    internal static global::b.Progress ProgressPending;
    /// <summary>
    /// OnAppDomainUnload runs no exit work while this is 0, whatever ExitFlagCounter holds;
    /// ResetRegistrationCount clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int RegistrationCount;
    /// <summary>
    /// ResetExitRequested puts this back to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ExitRequested;
    [FixedAddressValueType]
    internal static global::b.Progress ProgressOne;
    [FixedAddressValueType]
    internal static global::b.Progress ProgressTwo;
    /// <summary>
    /// End of the app-domain exit list; _initatexit_app_domain sets it to the same encoded value as
    /// __onexitbegin_app_domain, so the list starts with no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Holds a raw GCHandle value, or null when none is stored; GetManagedHandleValue rebuilds the
    /// GCHandle from it with GCHandle.FromIntPtr.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ManagedHandleSlot;
    /// <summary>
    /// Nesting depth of EnsureManagedHandle calls; set to 0 when the managed handle is first
    /// created and lowered by ReleaseManagedHandleRef.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitDepth;
    /// <summary>
    /// Counts entries, not bytes, and is set only when _initatexit_app_domain allocates the list,
    /// so a failed handle check leaves its earlier value.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Kernel32 pointer encoding: EncodePointer combines a pointer with a per-process secret and
    /// DecodePointer reverses it, so an encoded value is only meaningful inside the process that
    /// made it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain pass the start of each new 256-byte exit list
    /// through this before storing it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// MethodImpl Unmanaged with PreserveSig declares a native function of this module that is
    /// called as written: an int result is the raw HRESULT and is not turned into an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SizedOperatorDelete(void* p0, ulong p1);

    /// <summary>
    /// Sized delete: the byte count must equal the size of the allocation being freed, which is why
    /// each Deallocate helper multiplies its element count by the element size.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// The DllImport declarations here use the Cdecl convention with SetLastError, so the runtime
    /// saves the thread's Win32 last error after each call for Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

    /// <summary>
    /// TryEnterComCriticalSection passes 0 for both trailing arguments and reads a zero return as
    /// the lock not taken.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int TryEnterCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    /// <summary>
    /// Must be read straight after the failing call, before anything else can overwrite the
    /// thread's last error, as TryEnterComCriticalSection does.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, std.nothrow_t* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateNothrow(ulong p0, std.nothrow_t* p1);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int _purecall();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* Allocate(ulong p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ReleaseNarrowBuffer(sbyte* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Every EnterCriticalSection must be matched by a LeaveCriticalSection on the same thread;
    /// LeaveAutoCriticalSection does the leave for a CAutoEnterCriticalSection.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SysFreeString(char* p0);

    /// <summary>
    /// Releases what the VARIANT holds, such as a BSTR or an interface, and sets its type to
    /// VT_EMPTY; ClearComVariant calls it.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int VariantClear(tagVARIANT* p0);

    /// <summary>
    /// Only sets the type to VT_EMPTY without freeing anything, so it is meant for fresh memory; a
    /// VARIANT that already holds a value needs VariantClear.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void VariantInit(tagVARIANT* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void CoTaskMemFree(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int Direct2D1_StreamToGeometrySink(ID2D1GeometrySink* p0, byte* p1, uint p2);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HINSTANCE__* LoadLibraryExW(char* p0, void* p1, uint p2);

    /// <summary>
    /// A critical section must be initialized before the first Enter or TryEnter and deleted only
    /// once no thread owns it or waits on it.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Copies the given number of bytes and stays correct when the source and destination ranges
    /// overlap, unlike memcpy.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int VerifyVersionInfoW(_OSVERSIONINFOEXW* p0, uint p1, ulong p2);

    /// <summary>
    /// The condition mask is built by calling VerSetConditionMask once per field to compare, then
    /// handed with the same type flags to VerifyVersionInfoW.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern ulong VerSetConditionMask(ulong p0, uint p1, byte p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CDWriteInlineObjectQIFixup* CreateInlineObjectFixup(CDWriteInlineObjectQIFixup* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseInlineObjectFixup(CDWriteInlineObjectQIFixup* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BindInlineObject(CDWriteInlineObjectQIFixup* p0, IDWriteInlineObject* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateDWriteFactory(DWRITE_FACTORY_TYPE p0, IDWriteFactory** p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int InitializeDirectWriteSupport();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* GetProcessHeap();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int WICSerializeMetadataContent(_GUID* p0, IWICMetadataWriter* p1, uint p2, IStream* p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int WICMatchMetadataContent(_GUID* p0, _GUID* p1, IStream* p2, _GUID* p3);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int WICGetMetadataContentSize(_GUID* p0, IWICMetadataWriter* p1, _ULARGE_INTEGER* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateWicImagingFactory(IWICImagingFactory** p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int InitializeWic();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateWicFactoryHandle(IWICImagingFactory** p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CBufferedBitmap* CloneBufferedBitmap(CBufferedBitmap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWICSharedBitmap* CloneSharedBitmap(CWICSharedBitmap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseBufferedBitmap(CBufferedBitmap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseSharedBitmap(CWICSharedBitmap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitializeSharedBitmap(CWICSharedBitmap* p0, IUnknown* p1, int p2, int p3, double p4, double p5, _GUID* p6, byte* p7, uint p8, uint p9);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CopyBitmapFromSource(CBufferedBitmap* p0, IWICBitmapSource* p1, IWICBitmap* p2, uint p3, int p4);

    /// <summary>
    /// Blocks from CoTaskMemAlloc go back through CoTaskMemFree, not HeapFree or delete.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* CoTaskMemAlloc(ulong p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int HeapFree(void* p0, uint p1, void* p2);

    /// <summary>
    /// A block from HeapAlloc must be freed with HeapFree on the same heap handle, such as the
    /// process heap that InitProcessHeap caches.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* HeapAlloc(void* p0, uint p1, ulong p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe InstructionSetStorage* CloneInstructionSetStorage(InstructionSetStorage* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _vsnwprintf(char* p0, ulong p1, char* p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _vsnprintf_s(sbyte* p0, ulong p1, ulong p2, sbyte* p3, sbyte* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CAtlComModule* CreateAtlComModule(CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyAtlComModule(CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseSharedBuffer(wil.details.shared_buffer* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void DebugBreak();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe HINSTANCE__* GetModuleHandleW(char* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void FreeMemory(void* p0);

    /// <summary>
    /// Returns a pointer to the calling thread's own errno value, so the same call on another
    /// thread gives a different variable.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int* _errno();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint FormatMessageW(uint p0, void* p1, uint p2, uint p3, char* p4, uint p5, sbyte** p6);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _invalid_parameter_noinfo();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    internal static extern uint GetCurrentThreadId();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int GetModuleHandleExW(uint p0, char* p1, HINSTANCE__** p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPdnSystemLayerNativeModule* CreateNativeModule(CPdnSystemLayerNativeModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyNativeModule(CPdnSystemLayerNativeModule* p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int InitPropVariantFromFileTime(_FILETIME* p0, tagPROPVARIANT* p1);

    /// <summary>
    /// A PROPVARIANT filled by InitPropVariantFromFileTime is released with PropVariantClear once
    /// used, which also resets it to VT_EMPTY.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int PropVariantClear(tagPROPVARIANT* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Runs the C runtime's exit-time cleanup, such as atexit handlers and stream flushing, without
    /// ending the process.
    /// </summary>
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _cexit();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void Sleep(uint p0);

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void abort();

    /// <summary>
    /// Seeds the stack buffer overrun check value; it has to run before any function that checks
    /// that value returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void** __current_exception_context();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void terminate();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void** __current_exception();

    [DllImport("", SetLastError = true, EntryPoint = "", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Returns the pointer it was given so the AddRef can sit inside an assignment. The cast to
    /// CFxErrorInfoObjectRefBase is a plain pointer cast, so it holds only while the interpolator
    /// wrapper begins with that base.
    /// </summary>
    internal static unsafe PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationInterpolatorCcw* AddRefInterpolatorCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationInterpolatorCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    /// <summary>
    /// Each AddRefInterpolatorCcw should be balanced by one call here; both reach
    /// CFxErrorInfoObjectRefBase through the same pointer cast.
    /// </summary>
    internal static unsafe void ReleaseInterpolatorCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationInterpolatorCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    /// <summary>
    /// dtf's result goes through a plain cast: an object that does not implement
    /// IAnimationInterpolator throws InvalidCastException here, and null passes through as null.
    /// The other Get helpers below follow the same rule for their own interfaces.
    /// </summary>
    internal static unsafe PaintDotNet.Animation.IAnimationInterpolator GetAnimationInterpolator(CFxErrorInfoObjectRefBase* e) {
        return (PaintDotNet.Animation.IAnimationInterpolator)dtf(e);
    }

    internal static unsafe void ReleaseManagerEventHandlerCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationManagerEventHandlerCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    /// <summary>
    /// Returns S_OK (0) once the section has been entered and the mapped Win32 failure otherwise,
    /// so callers must check for 0 before touching the guarded state.
    /// </summary>
    internal static unsafe int TryEnterComCriticalSection(CComCriticalSection* e) {
        uint num;
        int result = 0;
        // A zero return means the lock was not obtained. The Win32 error is turned into an
        // HRESULT.
        if (TryEnterCriticalSection((_RTL_CRITICAL_SECTION*)e, 0u, 0u) == 0) {
            num = GetLastError();
            // A positive Win32 code is mapped to an HRESULT: its low 16 bits with facility 7 and
            // the failure bit set. For example, 5 becomes 0x80070005. Zero and values that are
            // already negative pass through unchanged.
            uint num2 = ((int)num > 0) ? (num & 0xFFFFu | 0x80070000u) : num;
            // For example, GetLastError 5 gives -2147024891 as an int, the signed form of
            // 0x80070005.
            result = (int)num2;
        }
        return result;
    }

    internal static unsafe void ReleaseStoryboardEventHandlerCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationStoryboardEventHandlerCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe void ReleaseTimerEventHandlerCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationTimerEventHandlerCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe void ReleaseVariableChangeHandlerCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationVariableChangeHandlerCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe void ReleaseVariableIntegerChangeHandlerCcw(PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationVariableIntegerChangeHandlerCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe UIAVariableEventManager GetVariableEventManager(CFxErrorInfoObjectRefBase* e) {
        return (UIAVariableEventManager)dtf(e);
    }

    internal static unsafe void DestroyFsHolder(std.fs* e) {
        dfd(e);
    }

    [SecuritySafeCritical]
    internal static unsafe IObjectRef GetObjectRefFromHandle(ObjectRefHandle* e) {
        // The handle field holds a raw GCHandle value. It must come from AllocObjectRefHandle and
        // must not have been freed.
        IntPtr intPtr = new IntPtr(*(long*)e);
        // The IntPtr to GCHandle conversion throws InvalidOperationException when the field is 0,
        // which is what FreeObjectRefHandle leaves behind.
        var gCHandle = (GCHandle)intPtr;
        // A target of another type throws InvalidCastException here; an empty handle from
        // AllocObjectRefHandle, before any Set, returns null.
        return (IObjectRef)gCHandle.Target;
    }

    /// <summary>
    /// Retargets the existing handle in place and allocates nothing, so AllocObjectRefHandle must
    /// have run on this field first. The same pointer is returned for chaining.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ObjectRefHandle* SetObjectRefInHandle(ObjectRefHandle* e, IObjectRef value) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Target = value;
        return e;
    }

    /// <summary>
    /// The zeroing turns a second Free into an InvalidOperationException from the GCHandle
    /// conversion rather than a release of whatever handle may later have that value.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeObjectRefHandle(ObjectRefHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        // After Free, the field is zeroed so the same stale handle value is not reused.
        gCHandle.Free();
        *(long*)e = 0L;
    }

    /// <summary>
    /// Call once per field and pair with FreeObjectRefHandle: the field is overwritten without
    /// freeing any handle it already held.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ObjectRefHandle* AllocObjectRefHandle(ObjectRefHandle* e) {
        // This is a normal, unpinned handle with no target. The target is set later through
        // SetObjectRefInHandle.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    /// <summary>
    /// Same 64-bit handle layout as the ObjectRef helpers, but for any object;
    /// AllocSystemObjectHandle creates the handle, and the target comes back as object with no
    /// cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe object GetObjectFromHandle(ObjectHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return gCHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ObjectHandle* SetObjectInHandle(ObjectHandle* e, object value) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Target = value;
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeObjectHandle(ObjectHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    /// <summary>
    /// The DynamicCcw helpers repeat the pattern: the handle must exist before Get or Set, and
    /// FreeDynamicCcwHandle zeroes the field after freeing.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DynamicCcwHolder GetDynamicCcwHolder(DynamicCcwHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (DynamicCcwHolder)gCHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe DynamicCcwHandle* SetDynamicCcwHolder(DynamicCcwHandle* e, DynamicCcwHolder value) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Target = value;
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDynamicCcwHandle(DynamicCcwHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    internal static unsafe void DeallocateCcwEntries(std.fw* e, CDynamicCcw.CcwEntry* _Ptr, ulong _Count) {
        // Each CcwEntry takes 24 bytes. The size passed to delete must match the allocation, for
        // example 3 entries = 72 bytes.
        delete(_Ptr, _Count * 24uL);
    }

    /// <summary>
    /// Each Release Entry helper reinterprets its layout pointer as the matching wrapper type and
    /// hands it to that wrapper's Release, so the layout struct and the wrapper must start at the
    /// same address.
    /// </summary>
    internal static unsafe void ReleaseInterpolatorRef(NativeCppLayouts.fx* e) {
        ReleaseInterpolatorCcw((PaintDotNet.SystemLayer.Native.arm64.Animation.CUIAnimationInterpolatorCcw*)e);
    }

    internal static unsafe void ReleaseTransformEntry(NativeCppLayouts.fz* e) {
        ReleaseTransformCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e);
    }

    internal static unsafe void ReleaseTransformNodeEntry(NativeCppLayouts.gb* e) {
        ReleaseTransformNodeCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformNodeCcw*)e);
    }

    internal static unsafe void ReleaseTessellationSinkEntry(NativeCppLayouts.gd* e) {
        ReleaseTessellationSinkCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTessellationSinkCcw*)e);
    }

    internal static unsafe void ReleaseEffectImplEntry(NativeCppLayouts.gf* e) {
        dzx((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CEffectImplCcw*)e);
    }

    internal static unsafe void ReleaseSourceTransformEntry(NativeCppLayouts.gh* e) {
        ReleaseSourceTransformCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CSourceTransformCcw*)e);
    }

    internal static unsafe void ReleaseDrawTransformEntry(NativeCppLayouts.gj* e) {
        ReleaseDrawTransformCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CDrawTransformCcw*)e);
    }

    internal static unsafe void ReleaseSimplifiedSinkEntry(NativeCppLayouts.gl* e) {
        ReleaseSimplifiedSinkCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CSimplifiedGeometrySinkCcw*)e);
    }

    internal static unsafe void ReleaseGeometrySinkEntry(NativeCppLayouts.gn* e) {
        ReleaseGeometrySinkCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CGeometrySinkCcw*)e);
    }

    internal static unsafe void ReleaseStreamCcwEntry(NativeCppLayouts.gp* e) {
        ReleaseStreamCcw((PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CStreamCcw*)e);
    }

    internal static unsafe void ReleaseBitmapEntry(NativeCppLayouts.gr* e) {
        ReleaseBitmapCcw((PaintDotNet.SystemLayer.Native.arm64.Imaging.CBitmapCcw*)e);
    }

    internal static unsafe void ReleaseBitmapSourceEntry(NativeCppLayouts.gt* e) {
        ReleaseBitmapSourceCcw((PaintDotNet.SystemLayer.Native.arm64.Imaging.CBitmapSourceCcw*)e);
    }

    internal static unsafe void ReleaseBitmapLockEntry(NativeCppLayouts.gv* e) {
        ReleaseBitmapLockCcw((PaintDotNet.SystemLayer.Native.arm64.Imaging.CBitmapLockCcw*)e);
    }

    /// <summary>
    /// This body is empty, as are FinalReleaseObjectRoot, FinalReleaseCriticalSection,
    /// ReleaseStdBufferYc and the Destroy Range helpers, so those steps do no work; the memory of
    /// those ranges is freed only by the matching Deallocate helper.
    /// </summary>
    internal static unsafe void ReleaseEmptyObject(NativeCppLayouts.NativeBlock006* e) {
    }

    internal static unsafe void FinalReleaseObjectRoot(CComObjectRootBase* e) {
    }

    internal static unsafe int GetSuccessCode(CFxErrorInfoObjectRefBase* e) {
        // Always returns S_OK (0).
        return 0;
    }

    /// <summary>
    /// Creates the handle that GetObjectFromHandle, SetObjectInHandle and FreeObjectHandle later
    /// read from the same field; the target starts as null and the handle is not pinned.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ObjectHandle* AllocSystemObjectHandle(ObjectHandle* e) {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    internal static unsafe void FinalReleaseCriticalSection(CComCriticalSection* _) {
    }

    /// <summary>
    /// Scans every type of the assembly that defines AssemblyServices, in the order GetTypes gives.
    /// ComObjectRef itself passes the test, because IsAssignableFrom is true for a type and itself,
    /// and abstract subclasses are kept too. GetTypes throws ReflectionTypeLoadException if any
    /// type of the assembly cannot be loaded.
    /// </summary>
    internal static IEnumerable<Type> GetComObjectRefTypes() {
        Type[] types = typeof(AssemblyServices).Assembly.GetTypes();
        List<Type> list = new List<Type>();
        for (int i = 0; i < types.Length; i++) {
            Type type = types[i];
            // Collects ComObjectRef subclasses from the assembly, leaving out proxy types that
            // also implement IObjectRefProxy.
            if (typeof(ComObjectRef).IsAssignableFrom(type) && !typeof(IObjectRefProxy).IsAssignableFrom(type)) {
                list.Add(type);
            }
        }
        return list;
    }

    /// <summary>
    /// Zeroes the handle field without freeing anything, so it suits only a field that holds no
    /// live handle; a handle still in the field is never released.
    /// </summary>
    internal static unsafe to* ClearManagedHandle(to* e) {
        *(long*)e = 0L;
        return e;
    }

    internal static unsafe PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CStreamCcw* AddRefStreamCcw(PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CStreamCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseStreamCcw(PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CStreamCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    /// <summary>
    /// Only read and write support are checked; a stream that cannot seek still passes. The object
    /// from dtf must be a Stream, or the cast throws InvalidCastException.
    /// </summary>
    internal static unsafe int ValidateStreamAccess(CStreamCcw* e) {
        Stream stream = (Stream)dtf((CFxErrorInfoObjectRefBase*)e);
        // A stream that can neither read nor write is rejected as an invalid argument.
        if (!stream.CanRead && !stream.CanWrite) {
            return -2147024809; // E_INVALIDARG
        }
        return GetSuccessCode((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe int StreamCommitNotImplemented(CStreamCcw* _) {
        // IStream::Commit is not supported on this wrapper. All such stubs return
        // STG_E_INVALIDFUNCTION.
        return -2147287039; // STG_E_INVALIDFUNCTION
    }

    internal static unsafe int StreamLockRegionNotImplemented(CStreamCcw* _, _ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType) {
        return -2147287039; // STG_E_INVALIDFUNCTION
    }

    internal static unsafe int StreamUnlockRegionNotImplemented(CStreamCcw* _, _ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType) {
        return -2147287039; // STG_E_INVALIDFUNCTION
    }

    internal static unsafe int StreamCloneNotImplemented(CStreamCcw* _, IStream** ppstm) {
        return -2147287039; // STG_E_INVALIDFUNCTION
    }

    internal static unsafe Stream GetStreamFromObjectRef(CFxErrorInfoObjectRefBase* e) {
        return (Stream)dtf(e);
    }

    /// <summary>
    /// The CComVariant pointer is cast to tagVARIANT, so the wrapper must begin with the VARIANT,
    /// and the HRESULT from VariantClear is not passed back.
    /// </summary>
    internal static unsafe void ClearComVariant(CComVariant* e) {
        VariantClear((tagVARIANT*)e);
    }

    internal static unsafe CDrawTransformCcw* AddRefDrawTransformCcw(CDrawTransformCcw* e) {
        // A draw transform shares its reference count with the transform node base, so AddRef and
        // Release go through the base chain.
        AddRefTransformCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e);
        return e;
    }

    internal static unsafe void ReleaseDrawTransformCcw(CDrawTransformCcw* e) {
        ReleaseTransformCcw((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e);
    }

    /// <summary>
    /// The input count and the three rectangle mappings of a draw transform go through the
    /// CTransformCcw base helpers and ebs, ebt and ebu, the same ones the source transform wrappers
    /// below use.
    /// </summary>
    internal static unsafe uint GetDrawInputCount(CDrawTransformCcw* e) {
        return GetTransformInputCount((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e);
    }

    internal static unsafe int MapDrawOutputToInputRects(CDrawTransformCcw* e,  tagRECT* pOutputRect,  tagRECT* pInputRects,  uint inputRectsCount) {
        return ebs((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e, pOutputRect, pInputRects, inputRectsCount);
    }

    internal static unsafe int MapDrawInputToOutputRects(CDrawTransformCcw* e,  tagRECT* pInputRects,  tagRECT* pInputOpaqueSubRects,  uint inputRectCount,  tagRECT* pOutputRect,  tagRECT* pOutputOpaqueSubRect) {
        return ebt((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e, pInputRects, pInputOpaqueSubRects, inputRectCount, pOutputRect, pOutputOpaqueSubRect);
    }

    internal static unsafe int MapDrawInvalidRectToInput(CDrawTransformCcw* e, uint inputIndex, tagRECT invalidInputRect,  tagRECT* pInvalidOutputRect) {
        return ebu((PaintDotNet.SystemLayer.Native.arm64.Direct2D1.CTransformCcw*)e, inputIndex, invalidInputRect, pInvalidOutputRect);
    }

    internal static unsafe IDrawTransform GetDrawTransform(CFxErrorInfoObjectRefBase* e) {
        return (IDrawTransform)dtf(e);
    }

    internal static unsafe IEffectImpl GetEffectImpl(CFxErrorInfoObjectRefBase* e) {
        return (IEffectImpl)dtf(e);
    }

    internal static unsafe CGeometrySinkCcw* AddRefGeometrySinkCcw(CGeometrySinkCcw* e) {
        // A geometry sink shares its reference count with the simplified sink base.
        AddRefSimplifiedSinkCcw((CSimplifiedGeometrySinkCcw*)e);
        return e;
    }

    internal static unsafe void ReleaseGeometrySinkCcw(CGeometrySinkCcw* e) {
        ReleaseSimplifiedSinkCcw((CSimplifiedGeometrySinkCcw*)e);
    }

    internal static unsafe void SetFillMode(CGeometrySinkCcw* e, D2D1_FILL_MODE fillMode) {
        eat((CSimplifiedGeometrySinkCcw*)e, fillMode);
    }

    internal static unsafe void SetSegmentFlags(CGeometrySinkCcw* e, D2D1_PATH_SEGMENT vertexFlags) {
        eau((CSimplifiedGeometrySinkCcw*)e, vertexFlags);
    }

    /// <summary>
    /// A figure is opened with BeginFigure, given segments with AddLines or AddBeziers, and closed
    /// with EndFigure; CloseGeometrySink comes after the last figure. Every step is forwarded to
    /// the CSimplifiedGeometrySinkCcw base.
    /// </summary>
    internal static unsafe void BeginFigure(CGeometrySinkCcw* e, D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin) {
        eav((CSimplifiedGeometrySinkCcw*)e, startPoint, figureBegin);
    }

    internal static unsafe void AddLines(CGeometrySinkCcw* e, D2D_POINT_2F*  points, uint pointsCount) {
        eaw((CSimplifiedGeometrySinkCcw*)e, points, pointsCount);
    }

    internal static unsafe void AddBeziers(CGeometrySinkCcw* e, D2D1_BEZIER_SEGMENT* beziers, uint beziersCount) {
        eax((CSimplifiedGeometrySinkCcw*)e, beziers, beziersCount);
    }

    internal static unsafe void EndFigure(CGeometrySinkCcw* e, D2D1_FIGURE_END figureEnd) {
        eay((CSimplifiedGeometrySinkCcw*)e, figureEnd);
    }

    /// <summary>
    /// Of the sink calls here only this one returns an HRESULT; the others return nothing, so a
    /// caller learns of failure only from this result.
    /// </summary>
    internal static unsafe int CloseGeometrySink(CGeometrySinkCcw* e) {
        return eaz((CSimplifiedGeometrySinkCcw*)e);
    }

    internal static unsafe IGeometrySink GetGeometrySink(CFxErrorInfoObjectRefBase* e) {
        return (IGeometrySink)dtf(e);
    }

    internal static unsafe CSimplifiedGeometrySinkCcw* AddRefSimplifiedSinkCcw(CSimplifiedGeometrySinkCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseSimplifiedSinkCcw(CSimplifiedGeometrySinkCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe ISimplifiedGeometrySink GetSimplifiedGeometrySink(CFxErrorInfoObjectRefBase* e) {
        return (ISimplifiedGeometrySink)dtf(e);
    }

    /// <summary>
    /// Source transforms share the transform chain: this goes to AddRefTransformCcw, then
    /// AddRefTransformNodeCcw, which calls dtb on the CFxErrorInfoObjectRefBase.
    /// </summary>
    internal static unsafe CSourceTransformCcw* AddRefSourceTransformCcw(CSourceTransformCcw* e) {
        AddRefTransformCcw((CTransformCcw*)e);
        return e;
    }

    internal static unsafe void ReleaseSourceTransformCcw(CSourceTransformCcw* e) {
        ReleaseTransformCcw((CTransformCcw*)e);
    }

    internal static unsafe uint GetSourceInputCount(CSourceTransformCcw* e) {
        return GetTransformInputCount((CTransformCcw*)e);
    }

    internal static unsafe int MapSourceOutputToInputRects(CSourceTransformCcw* e,  tagRECT* pOutputRect,  tagRECT* pInputRects,  uint inputRectsCount) {
        return ebs((CTransformCcw*)e, pOutputRect, pInputRects, inputRectsCount);
    }

    internal static unsafe int MapSourceInputToOutputRects(CSourceTransformCcw* e,  tagRECT* pInputRects,  tagRECT* pInputOpaqueSubRects,  uint inputRectCount,  tagRECT* pOutputRect,  tagRECT* pOutputOpaqueSubRect) {
        return ebt((CTransformCcw*)e, pInputRects, pInputOpaqueSubRects, inputRectCount, pOutputRect, pOutputOpaqueSubRect);
    }

    internal static unsafe int MapSourceInvalidRectToInput(CSourceTransformCcw* e, uint inputIndex, tagRECT invalidInputRect, tagRECT* pInvalidOutputRect) {
        return ebu((CTransformCcw*)e, inputIndex, invalidInputRect, pInvalidOutputRect);
    }

    internal static unsafe ISourceTransform GetSourceTransform(CFxErrorInfoObjectRefBase* e) {
        return (ISourceTransform)dtf(e);
    }

    internal static unsafe CTessellationSinkCcw* AddRefTessellationSinkCcw(CTessellationSinkCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseTessellationSinkCcw(CTessellationSinkCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe ITessellationSink GetTessellationSink(CFxErrorInfoObjectRefBase* e) {
        return (ITessellationSink)dtf(e);
    }

    internal static unsafe CTransformCcw* AddRefTransformCcw(CTransformCcw* e) {
        AddRefTransformNodeCcw((CTransformNodeCcw*)e);
        return e;
    }

    internal static unsafe void ReleaseTransformCcw(CTransformCcw* e) {
        ReleaseTransformNodeCcw((CTransformNodeCcw*)e);
    }

    internal static unsafe uint GetTransformInputCount(CTransformCcw* e) {
        return eby((CTransformNodeCcw*)e);
    }

    internal static unsafe ITransform GetTransform(CFxErrorInfoObjectRefBase* e) {
        return (ITransform)dtf(e);
    }

    /// <summary>
    /// End of the transform AddRef chain: a draw transform AddRef runs AddRefDrawTransformCcw,
    /// AddRefTransformCcw, then this, and only here is dtb called. ReleaseTransformNodeCcw ends the
    /// Release chain the same way with dtc.
    /// </summary>
    internal static unsafe CTransformNodeCcw* AddRefTransformNodeCcw(CTransformNodeCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseTransformNodeCcw(CTransformNodeCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe ITransformNode GetTransformNode(CFxErrorInfoObjectRefBase* e) {
        return (ITransformNode)dtf(e);
    }

    /// <summary>
    /// The uw, vm, vy and xy helper sets follow one pattern: Alloc makes an empty pinned handle,
    /// Get casts its target to one array type, and Free releases the handle and zeroes the field.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandleUw(PaintDotNet.cli.uw* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    /// <summary>
    /// Only blittable targets, such as float[], byte[] or arrays of plain structs, can be set on a
    /// pinned handle; the Target setter throws ArgumentException for others.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe PaintDotNet.cli.uw* AllocPinnedHandleUw(PaintDotNet.cli.uw* e) {
        // The pinned handle starts with a null target. Setting it to an array pins that array, so
        // native code may keep its address.
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null, GCHandleType.Pinned);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    /// <summary>
    /// The pinned target is returned as GradientStopFloat[]; an empty handle gives null and a
    /// target of another type throws InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe GradientStopFloat[] GetGradientStops(PaintDotNet.cli.uw* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (GradientStopFloat[])gCHandle.Target;
    }

    internal static unsafe void LeaveAutoCriticalSection(PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CAutoEnterCriticalSection* e) {
        // The first field holds the critical section pointer. It is zeroed after leaving so the
        // section is not left a second time.
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(*(long*)e));
        *(long*)e = 0L;
    }

    internal static unsafe void ReleaseStdBufferVl(std.vl* e) {
        ecn(e);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandleVm(PaintDotNet.cli.vm* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe PaintDotNet.cli.vm* AllocPinnedHandleVm(PaintDotNet.cli.vm* e) {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null, GCHandleType.Pinned);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    internal static unsafe void DeallocateFeatureLevels(std.vn* e, D3D_FEATURE_LEVEL* _Ptr, ulong _Count) {
        // D3D_FEATURE_LEVEL takes 4 bytes, so the byte size is count × 4.
        delete(_Ptr, _Count * 4uL);
    }

    /// <summary>
    /// While the pinned handle holds this byte[], its elements stay at one address, so native code
    /// may read them until the handle is freed or retargeted.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe byte[] GetByteArray(PaintDotNet.cli.vm* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (byte[])gCHandle.Target;
    }

    internal static unsafe void DestroyFeatureLevelRange(D3D_FEATURE_LEVEL* _First, D3D_FEATURE_LEVEL* _Last, std.vn* _Al) {
    }

    internal static unsafe void ReleaseStdBufferVx(std.vx* e) {
        ede(e);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleVy(PaintDotNet.cli.vy* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe PaintDotNet.cli.vy* AllocPinnedHandleVy(PaintDotNet.cli.vy* e) {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null, GCHandleType.Pinned);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    internal static unsafe void DeallocateQhArray(std.vz* e, NativeBlock038* _Ptr, ulong _Count) {
        // Each element takes 8 bytes. The size passed must match what was allocated.
        delete(_Ptr, _Count * 8uL);
    }

    /// <summary>
    /// Same pinned layout and rules as GetByteArray, typed as float[].
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe float[] GetFloatArray(PaintDotNet.cli.vy* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (float[])gCHandle.Target;
    }

    internal static unsafe void ReleaseStdBufferWh(std.wh* e) {
        edx(e);
    }

    internal static unsafe void AssignPinString(std.wi* e, PaintDotNet.cli.pin_str* t) {
        eeh(e, t);
    }

    internal static unsafe void ReleaseStdBufferWi(std.wi* e) {
        eea(e);
    }

    internal static unsafe void DeallocatePropertyBindings(std.wj* e, D2D1_PROPERTY_BINDING* _Ptr, ulong _Count) {
        // Each D2D1_PROPERTY_BINDING takes 24 bytes in this layout.
        delete(_Ptr, _Count * 24uL);
    }

    internal static unsafe void DeallocatePinStrings(std.wk* e, PaintDotNet.cli.pin_str* _Ptr, ulong _Count) {
        // Each pin_str takes 24 bytes. The count × 24 must match the allocation.
        delete(_Ptr, _Count * 24uL);
    }

    internal static unsafe void DestroyPropertyBindingRange(D2D1_PROPERTY_BINDING* _First, D2D1_PROPERTY_BINDING* _Last, std.wj* _Al) {
    }

    internal static unsafe void CopyPinStringRange(std.wk* _Al, PaintDotNet.cli.pin_str* _Ptr, PaintDotNet.cli.pin_str* t) {
        ddz(_Ptr, t);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandleXy(PaintDotNet.cli.xy* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe PaintDotNet.cli.xy* AllocPinnedHandleXy(PaintDotNet.cli.xy* e) {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null, GCHandleType.Pinned);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    /// <summary>
    /// The xy handle holds a TriangleFloat[]; the same null and cast rules as GetGradientStops
    /// apply.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TriangleFloat[] GetTriangleFloatArray(PaintDotNet.cli.xy* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (TriangleFloat[])gCHandle.Target;
    }

    internal static unsafe void ReleaseStdBufferYa(std.ya* e) {
        eez(e);
    }

    internal static unsafe void DeallocateRectArray(std.yb* e, tagRECT* _Ptr, ulong _Count) {
        // tagRECT is four 32-bit ints, which is 16 bytes each.
        delete(_Ptr, _Count * 16uL);
    }

    internal static unsafe void DestroyRectRange(tagRECT* _First, tagRECT* _Last, std.yb* _Al) {
    }

    internal static unsafe void ReleaseStdBufferYc(std.yc* e) {
    }

    internal static unsafe int StringCchCopyW(char* pszDest, ulong cchDest, char* pszSrc) {
        int num = 0;
        // The count must be 1 to 2147483647 characters. 0 leaves no room for a terminator.
        if (cchDest == 0L || cchDest > 2147483647L) {
            num = -2147024809; // STRSAFE_E_INVALID_PARAMETER
        }
        int num2 = num;
        if (num >= 0) {
            // The source may supply at most 2147483646 characters, one below the buffer limit so
            // the terminator still fits.
            num2 = efv(pszDest, cchDest, 0L, pszSrc, 2147483646uL);
        } else if (cchDest > 0L) {
            *(short*)pszDest = 0;
        }
        // For example, cchDest 3000000000 is above the limit, so the result is
        // STRSAFE_E_INVALID_PARAMETER and pszDest gets a terminator at index 0; cchDest 0 returns
        // the same error and writes nothing.
        return num2;
    }

    internal static unsafe void ReleaseStdBufferYs(std.ys* e) {
        efx(e);
    }

    internal static unsafe void DestroyCharRange(char* _First, char* _Last, std.yt* _Al) {
    }

    internal static unsafe void DeallocateCharArray(std.yt* e, char* _Ptr, ulong _Count) {
        // Each wide char is 2 bytes.
        delete(_Ptr, _Count * 2uL);
    }

    internal static unsafe int DrawInlineObjectStub(CTextLayoutToGeometrySinkRenderer* e, void* clientDrawingContext, float originX, float originY, IDWriteInlineObject* pInlineObject, int isSideways, int isRightToLeft, IUnknown* clientDrawingEffect) {
        // A null inline object gets E_POINTER. Any other object still gets E_NOTIMPL, since
        // drawing inline objects is not supported.
        if (pInlineObject == null) {
            return -2147467261; // E_POINTER
        }
        return -2147467263; // E_NOTIMPL
    }

    internal static unsafe void InitProcessHeap() {
        // The process heap handle is cached in ceh for later heap calls.
        ceh = GetProcessHeap();
    }

    internal static unsafe CBitmapCcw* AddRefBitmapCcw(CBitmapCcw* e) {
        // Bitmap references are counted on the bitmap source base.
        AddRefBitmapSourceCcw((CBitmapSourceCcw*)e);
        return e;
    }

    internal static unsafe void ReleaseBitmapCcw(CBitmapCcw* e) {
        ReleaseBitmapSourceCcw((CBitmapSourceCcw*)e);
    }

    /// <summary>
    /// Every CBitmapCcw method here is forwarded to the CBitmapSourceCcw base: palette, pixel copy,
    /// format, DPI and size go to eio through eis in that order.
    /// </summary>
    internal static unsafe int SetBitmapPalette(CBitmapCcw* e, IWICPalette* pIPalette) {
        return eio((CBitmapSourceCcw*)e, pIPalette);
    }

    internal static unsafe int CopyBitmapPixels(CBitmapCcw* e, WICRect* prc, uint cbStride, uint cbBufferSize, byte* pbBuffer) {
        return eip((CBitmapSourceCcw*)e, prc, cbStride, cbBufferSize, pbBuffer);
    }

    internal static unsafe int GetBitmapPixelFormat(CBitmapCcw* e, _GUID* pPixelFormat) {
        return eiq((CBitmapSourceCcw*)e, pPixelFormat);
    }

    internal static unsafe int GetBitmapDpi(CBitmapCcw* e, double* pDpiX, double* pDpiY) {
        return eir((CBitmapSourceCcw*)e, pDpiX, pDpiY);
    }

    internal static unsafe int GetBitmapSize(CBitmapCcw* e, uint* puiWidth, uint* puiHeight) {
        return eis((CBitmapSourceCcw*)e, puiWidth, puiHeight);
    }

    internal static unsafe int SetPaletteNotImplemented(CBitmapCcw* _, IWICPalette* pIPalette) {
        // Setting a palette always reports not supported. Use SetBitmapPalette for the forwarding
        // version.
        return -2146233067; // COR_E_NOTSUPPORTED
    }

    internal static unsafe IBitmap GetBitmap(PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CFxErrorInfoObjectRefBase* e) {
        return (IBitmap)dtf(e);
    }

    /// <summary>
    /// Bitmap locks call dtb directly on CFxErrorInfoObjectRefBase rather than going through the
    /// bitmap source chain.
    /// </summary>
    internal static unsafe CBitmapLockCcw* AddRefBitmapLockCcw(CBitmapLockCcw* e) {
        dtb((CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseBitmapLockCcw(CBitmapLockCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe CBitmapSourceCcw* AddRefBitmapSourceCcw(CBitmapSourceCcw* e) {
        dtb((PaintDotNet.SystemLayer.Native.arm64.ComponentModel.CFxErrorInfoObjectRefBase*)e);
        return e;
    }

    internal static unsafe void ReleaseBitmapSourceCcw(CBitmapSourceCcw* e) {
        dtc((CFxErrorInfoObjectRefBase*)e);
    }

    internal static unsafe IBitmapSource GetBitmapSource(CFxErrorInfoObjectRefBase* e) {
        return (IBitmapSource)dtf(e);
    }

    internal static unsafe void ReleaseStdBufferAag(std.aag* e) {
        eix(e);
    }

    /// <summary>
    /// tj elements take 8 bytes each, so 5 entries free 40 bytes; the size must match what was
    /// allocated.
    /// </summary>
    internal static unsafe void DeallocateTjArray(std.aah* e, tj* _Ptr, ulong _Count) {
        delete(_Ptr, _Count * 8uL);
    }

    internal static unsafe void ReleaseStdBufferAaj(std.aaj* e) {
        ejj(e);
    }

    internal static unsafe void DeallocateByteBuffer(std.aak* e, byte* _Ptr, ulong _Count) {
        // Byte elements: the count is the size.
        delete(_Ptr, _Count);
    }

    internal static unsafe void DestroyByteRange(byte* _First, byte* _Last, std.aak* _Al) {
    }

    /// <summary>
    /// Adds memory pressure equal to the bitmap's pixel data size. Returns false when it is not a
    /// ComObjectRef or its bits per pixel are unknown.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryAddBitmapMemoryPressure(IBitmap bitmap) {
        // The null check comes first, so the false results below apply only to non-null bitmaps.
        Validate.IsNotNull(bitmap, "bitmap");
        // A non-ComObjectRef gives null here, so the null check that follows returns false for it.
        var comObjectRef = bitmap as ComObjectRef;
        if (comObjectRef == null) {
            return false;
        }
        if (!bitmap.PixelFormat.TryGetBitsPerPixel(out var value)) {
            return false;
        }
        // For a 4000 × 3000 bitmap at 32 bpp: 12000000 pixels, and (32 × 12000000 + 7) / 8 =
        // 48000000 bytes of pressure.
        SizeInt32 size = bitmap.Size;
        long width = size.Width;
        size = bitmap.Size;
        // The size is computed in long so width times height cannot overflow int. For example,
        // 40000 × 40000 = 1.6e9 pixels.
        long num = size.Height * width;
        // Bits are rounded up to whole bytes. For example, 3 pixels at 1 bpp give (3 + 7) / 8 = 1
        // byte, and 100 × 50 at 32 bpp give 20000 bytes.
        long num2 = (value * num + 7) / 8;
        comObjectRef.AddMemoryPressure(num2);
        return true;
    }

    internal static unsafe int StringCchVPrintfW(char* pszDest, ulong cchDest, char* pszFormat, sbyte* argList) {
        int num = 0;
        // Same size rule as StringCchCopyW: 0 and anything above 2147483647 are rejected.
        if (cchDest == 0L || cchDest > 2147483647L) {
            num = -2147024809; // STRSAFE_E_INVALID_PARAMETER
        }
        int num2 = num;
        if (num >= 0) {
            // ekx gets the full cchDest with 0 as its third argument, the same shape efv gets in
            // StringCchCopyW, but with the argument list in place of a source length limit.
            num2 = ekx(pszDest, cchDest, 0L, pszFormat, argList);
        } else if (cchDest > 0L) {
            *(short*)pszDest = 0;
        }
        return num2;
    }

    /// <summary>
    /// Only the count is checked; pszDest is neither read nor written. With cchMax 260, counts 1 to
    /// 260 return 0, while 0 or 261 return STRSAFE_E_INVALID_PARAMETER.
    /// </summary>
    internal static unsafe int ValidateStringBuffer(char* pszDest, ulong cchDest, ulong cchMax) {
        int num = 0;
        // The same check applies with a caller-supplied limit. Both 0 and any count above cchMax
        // are invalid.
        if (cchDest == 0L || cchDest > cchMax) {
            num = -2147024809; // STRSAFE_E_INVALID_PARAMETER
        }
        return num;
    }

    /// <summary>
    /// Narrow-character twin of ValidateStringBuffer: the same count rule, with pszDest likewise
    /// untouched.
    /// </summary>
    internal static unsafe int ValidateNarrowStringBuffer(sbyte* pszDest, ulong cchDest, ulong cchMax) {
        int num = 0;
        if (cchDest == 0L || cchDest > cchMax) {
            num = -2147024809; // STRSAFE_E_INVALID_PARAMETER
        }
        return num;
    }

    /// <summary>
    /// The checks run in this order: null slot pointer, occupied slot, null string, then
    /// conversion. An empty string is not null, so it becomes a zero-length BSTR that still has to
    /// be freed.
    /// </summary>
    internal static unsafe int ConvertStringToBstr(string @string, char** pbstr) {
        if (pbstr == null) {
            return -2147467261; // E_POINTER
        }
        // The output slot must start null. A value already there is refused with E_FAIL rather
        // than overwritten, which would leak it.
        if (*pbstr != (char*)0) {
            return -2147467259; // E_FAIL
        }

        // A null string gives S_OK and leaves *pbstr null. Callers must treat null as a valid
        // result.
        if (@string == null) {
            return 0; // S_OK
        }

        try {
            // The BSTR belongs to the caller, who frees it with SysFreeString.
            IntPtr intPtr = Marshal.StringToBSTR(@string);
            *pbstr = (char*)intPtr.ToPointer();
            return 0; // S_OK
        } catch (Exception ex) {
            // Marshal failures, such as out of memory, are returned as their HRESULT instead of
            // thrown across the COM boundary.
            return ex.HResult;
        }
    }

    /// <summary>
    /// Each character is converted through the system ANSI code page, so characters it cannot
    /// represent are replaced and the text may not round-trip.
    /// </summary>
    internal static unsafe int ConvertStringToAnsi(string @string, sbyte** ppstr) {
        if (ppstr == null) {
            return -2147467261; // E_POINTER
        }
        // As with the BSTR version, an occupied output slot is refused so it is not overwritten.
        if (*ppstr != (sbyte*)0) {
            return -2147467259; // E_FAIL
        }

        if (@string == null) {
            return 0; // S_OK
        }

        try {
            // The ANSI buffer comes from CoTaskMem. The caller frees it with CoTaskMemFree.
            IntPtr intPtr = Marshal.StringToCoTaskMemAnsi(@string);
            *ppstr = (sbyte*)intPtr.ToPointer();
            return 0; // S_OK
        } catch (Exception ex) {
            return ex.HResult;
        }
    }

    /// <summary>
    /// Reads UTF-16 up to the first null character; a null pointer returns null.
    /// </summary>
    internal static unsafe string ReadUnicodeString(char* pwsz) {
        IntPtr ptr = new IntPtr(pwsz);
        return Marshal.PtrToStringUni(ptr);
    }

    /// <summary>
    /// Reads bytes up to the first zero and converts them from the ANSI code page; a null pointer
    /// returns null.
    /// </summary>
    internal static unsafe string ReadAnsiString(sbyte* psz) {
        IntPtr ptr = new IntPtr(psz);
        return Marshal.PtrToStringAnsi(ptr);
    }

    /// <summary>
    /// Takes the length from the BSTR's prefix rather than scanning for a terminator, so embedded
    /// null characters are kept.
    /// </summary>
    internal static unsafe string ReadBstrString(char* bstr) {
        IntPtr ptr = new IntPtr(bstr);
        return Marshal.PtrToStringBSTR(ptr);
    }

    internal static string[] TrimTrailingEmptyStrings(string[] strings) {
        Validate.IsNotNull(strings, "strings");
        string[] array = strings;

        // An empty input is returned as the same array instance, not a copy.
        if (array.Length == 0) {
            return array;
        }

        // Only the tail is removed, so array[i] and list[i] name the same entry at every step. For
        // example, ["a", "", "b", null, ""] becomes ["a", "", "b"], and ["", null] becomes an
        // empty array.
        List<string> list = new List<string>(array);

        // Trailing null or empty entries are dropped, working back from the end. The scan stops at
        // the first non-empty entry, so inner empties stay.
        for (int i = list.Count - 1; i >= 0; i--) {
            if (string.IsNullOrEmpty(array[i])) {
                list.RemoveAt(i);
            } else {
                break;
            }
        }

        return list.ToArrayEx();
    }

    internal static char[][] ConvertStringArrayToCharArrays(string[] strings) {
        Validate.IsNotNull(strings, "strings");

        int num = strings.Length;
        // The result has one slot per input string, so an empty input gives a zero-length array,
        // and ["ab", null] gives [['a','b'], null].
        char[][] array = new char[num][];

        for (int i = 0; i < strings.Length; i++) {
            string text = strings[i];

            // A null string leaves a null entry in the result, keeping indexes aligned with the
            // input.
            if (text != null) {
                array[i] = text.ToCharArray();
            }
        }

        return array;
    }

    /// <summary>
    /// The three Throw helpers always throw and never return; the nested form keeps the primary
    /// load failure as the inner exception and the later one as the nested exception.
    /// </summary>
    internal static void ThrowModuleLoadHandlerException(Exception innerException, Exception nestedException) {
        throw new global::b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new global::b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException) {
        throw new global::b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// RegisterUnloadEvents passes OnAppDomainUnload here, and the handler is added to
    /// ModuleUninitializer._ModuleUninitializer.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler) {
        global::b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() {
        // For dllmain reasons 0 and 1 managed code must not run. Any other value allows it.
        switch (__scrt_native_dllmain_reason) {
            case 0:
            case 1:
                return false;
            default:
                return true;
        }
    }

    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie) {
        // Always returns 0. The cookie argument is not read.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupPending() {
        int num = 0;
        // Startup counts as pending when the first check holds and cyh is not yet set. It also
        // counts when the second check holds, cyn is clear and the native startup state is still
        // 0.
        num = ((emx() && !cyh) || (emy() && !cyn && (int)__scrt_current_native_startup_state == 0)) ? 1 : 0;
        return (byte)num != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupComplete() {
        return cyf;
    }

    /// <summary>
    /// Each Reset helper writes one static back to its default and does nothing else.
    /// </summary>
    internal static void ResetRegistrationCount() {
        RegistrationCount = 0;
    }

    internal static void ResetExitFlagCounter() {
        ExitFlagCounter = 0;
    }

    internal static void ResetExitRequested() {
        ExitRequested = false;
    }

    internal static void ResetProgressOne() {
        ProgressOne = default(global::b.Progress);
    }

    internal static void ResetProgressCurrent() {
        ProgressCurrent = default(global::b.Progress);
    }

    internal static void ResetProgressTwo() {
        ProgressTwo = default(global::b.Progress);
    }

    internal static void ResetProgressPending() {
        ProgressPending = default(global::b.Progress);
    }

    /// <summary>
    /// The LanguageSupport pointer is read as an ErrorMessageHandle, so its first field must hold
    /// the GCHandle that AddRefLanguageSupport allocated before this runs.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(global::b.LanguageSupport* _) {
        // The message is set before enb runs so that a failure there reports this context.
        SetLoadErrorMessage((ErrorMessageHandle*)_, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        enb();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(global::b.LanguageSupport* _) {
        SetLoadErrorMessage((ErrorMessageHandle*)_, "The C++ module failed to load during registration for the unload events.\n");
        // OnAppDomainUnload is registered for module unload. It runs its exit work at most once,
        // as guarded by ExitFlagCounter.
        RegisterModuleUninitializer(OnAppDomainUnload);
    }

    [SecurityCritical]
    internal static void RunAppExitCallback() {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static unsafe int ExitCallbackCleanup(void* cookie) {
        // Runs the exit callback before the flags are cleared. cyh goes false afterwards so
        // IsNativeStartupPending reports pending again if the first check holds.
        _exit_callback();
        cyh = false;
        // _cexit runs, and the native startup state is reset to uninitialized, only when cyk is
        // set. cyk is cleared so this cannot run twice.
        if (cyk) {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            cyk = false;
        }
        cyn = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    [SecurityCritical]
    internal static void OnAppDomainUnload(object A_0, EventArgs A_1) {
        // Exchange sets ExitFlagCounter to 1 and returns the old value, so only the first unload
        // notification gets past this test. Later calls see 1 and do nothing. Nothing runs until
        // RegistrationCount is non-zero.
        if (RegistrationCount != 0 && Interlocked.Exchange(ref ExitFlagCounter, 1) == 0) {
            // cyi counts live module loads. Only the call that brings it to zero treats the
            // application as exiting and runs ens after the per-domain exit callback.
            bool isApplicationExiting = Interlocked.Decrement(ref cyi) == 0;
            RunAppExitCallback();

            if (isApplicationExiting) {
                ens();
            }
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ReleaseLoadReference(global::b.LanguageSupport* _, Exception innerException) {
        try {
            // This step mirrors the increment in InitializeLanguageSupport. It runs only when that
            // increment happened, so cyi stays balanced when loading fails part way.
            bool isApplicationExiting = Interlocked.Decrement(ref cyi) == 0;
            RunAppExitCallback();

            // For example, with cyi at 1 the decrement gives 0, so ens runs after the exit
            // callback; with cyi at 2 it gives 1 and only the callback runs.
            if (isApplicationExiting) {
                ens();
            }
        } catch (Exception nestedException) {
            // An exception here would hide the original load failure. The replacement exception
            // carries both: the load error as the inner exception and this one as the nested
            // exception.
            ThrowModuleLoadHandlerException(innerException, nestedException);
        }
    }

    /// <summary>
    /// Allocates the error-message GCHandle in the LanguageSupport's first field; it must run
    /// before InitializeLanguageSupport, whose SetLoadErrorMessage retargets that handle.
    /// </summary>
    [SecurityCritical]
    internal static unsafe global::b.LanguageSupport* AddRefLanguageSupport(global::b.LanguageSupport* e) {
        AllocErrorMessageHandle((ErrorMessageHandle*)e);
        return e;
    }

    /// <summary>
    /// Frees that handle and zeroes the field, after which GetLoadErrorMessage and
    /// SetLoadErrorMessage throw from the GCHandle conversion.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void ReleaseLanguageSupport(global::b.LanguageSupport* e) {
        FreeErrorMessageHandle((ErrorMessageHandle*)e);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void InitializeLanguageSupport(global::b.LanguageSupport* _) {
        // This tracks whether cyi was actually incremented. The catch block may only undo the load
        // reference when this is true, or cyi would drop below its real count.
        bool applicationCountIncremented = false;

        // PrepareConstrainedRegions marks the try that follows as a constrained execution region,
        // where the runtime prepares the catch and finally code ahead of time.
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            // The message is set before any work, so a failure at any later point can report it
            // through GetLoadErrorMessage.
            SetLoadErrorMessage((ErrorMessageHandle*)_, "The C++ module failed to load.\n");

            RuntimeHelpers.PrepareConstrainedRegions();
            // An empty try with the work in finally makes the increment and the flag update run
            // together. An asynchronous abort cannot land between them and leave cyi raised while
            // the flag still says false.
            try { } finally {
                Interlocked.Increment(ref cyi);
                applicationCountIncremented = true;
            }

            // Any exception from here on is caught below and rethrown as a module load exception
            // that carries the current load error message.
            enp(_);
        } catch (Exception ex) {
            if (applicationCountIncremented) {
                ReleaseLoadReference(_, ex);
            }

            // The message read here is the latest one set through SetLoadErrorMessage. A later
            // step that sets its own message changes what is reported.
            ThrowModuleLoadException(GetLoadErrorMessage((ErrorMessageHandle*)_), ex);
        }
    }

    /// <summary>
    /// Returns the message last stored by SetLoadErrorMessage, or null if none was stored since the
    /// handle was allocated.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetLoadErrorMessage(ErrorMessageHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        return (string)gCHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ErrorMessageHandle* SetLoadErrorMessage(ErrorMessageHandle* e, string value) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Target = value;
        return e;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeErrorMessageHandle(ErrorMessageHandle* e) {
        IntPtr intPtr = new IntPtr(*(long*)e);
        var gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)e = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ErrorMessageHandle* AllocErrorMessageHandle(ErrorMessageHandle* e) {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)intPtr.ToPointer();
        return e;
    }

    /// <summary>
    /// The GCHandle comes back boxed as a ValueType, so callers unbox it to GCHandle before reading
    /// Target.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetManagedHandleValue() {
        // A null slot means no handle has been stored, so the result is null.
        if (ManagedHandleSlot != null) {
            IntPtr intPtr = new IntPtr(ManagedHandleSlot);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }

        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetManagedHandleValue(object value) {
        // The slot is cleared before eof stores the new value, so a reader in between sees no
        // handle rather than the old one.
        ManagedHandleSlot = null;
        eof(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedHandleValue() {
        int num = 0;

        if (eog() != null) {
            num = 1;
        }

        return (byte)num != 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnsureManagedHandle() {
        // The first caller creates the managed handle and resets InitDepth. Each call then adds
        // one level of nesting, so calls must be paired with ReleaseManagedHandleRef.
        if (!HasManagedHandleValue()) {
            SetManagedHandleValue(new object());
            InitDepth = 0;
        }

        // For example, three EnsureManagedHandle calls give InitDepth 3, and three
        // ReleaseManagedHandleRef calls bring it back to 0, where eoh runs once.
        InitDepth = InitDepth + 1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseManagedHandleRef() {
        // When the depth drops to zero, eoh runs. An extra release drives InitDepth negative, and
        // eoh is then skipped.
        InitDepth = InitDepth - 1;
        if (InitDepth == 0) {
            eoh();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterHandleMonitor() {
        // Locks on the object that eog returns. Enter and Exit must both see the same object, or
        // Monitor.Exit throws.
        Monitor.Enter(eog());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitHandleMonitor() {
        Monitor.Exit(eog());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterHandleMonitor() {
        bool result = false;

        // When no handle exists, the lock is not taken and false is returned. Callers should only
        // exit the monitor after a true result.
        if (HasManagedHandleValue()) {
            EnterHandleMonitor();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Exits only while the handle exists; each true from TryEnterHandleMonitor should be matched
    /// by one call here on the same thread, since Monitor.Exit from a thread that does not hold the
    /// lock throws SynchronizationLockException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitHandleMonitor() {
        bool result = false;

        if (HasManagedHandleValue()) {
            ExitHandleMonitor();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// EnsureManagedHandle raises InitDepth even when the check that follows is false, so every
    /// call needs a matching ReleaseHandleRef.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureAndCheckHandle() {
        EnsureManagedHandle();
        return HasManagedHandleValue();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseHandleRef() {
        ReleaseManagedHandleRef();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m() {
        // Returns 1 only when the list was set up. If AllocHGlobal cannot allocate, it throws
        // OutOfMemoryException after InitDepth has already been raised and before any list field
        // changes.
        int num = 0;
        bool value = true;

        // The exit list is set up only when the managed handle exists after EnsureAndCheckHandle.
        // Otherwise the result is 0 and the list fields are left unchanged.
        if (EnsureAndCheckHandle() == value) {
            // 256 bytes hold 32 eight-byte function pointers (256 / 8 = 32), which is the capacity
            // stored in cyy.
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            // The list start is stored encoded with EncodePointer. Readers must pass it through
            // DecodePointer before following it.
            cyx = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            // begin and end are equal, so the list starts empty.
            czb = cyx;
            cyy = 32uL;
            num = 1;
        }

        return num;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain() {
        bool value = true;

        // Same layout as _initatexit_m, but this always returns 1, even when the handle check
        // fails and no list is allocated.
        if (EnsureAndCheckHandle() == value) {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            // 32 entries fit the 256-byte block: 256 / 8 = 32 pointers.
            __exit_list_size_app_domain = 32uL;
        }

        return 1;
    }

    /// <summary>
    /// The module that holds global::b.ThisModule is taken as this module, so tokens passed to
    /// ResolveFunctionPointer are read against its metadata.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle() {
        return typeof(global::b.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken) {
        // methodToken is a metadata token cast to a pointer, not a real pointer. Its low 32 bits
        // are resolved against this module to get a callable address.
        IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
        // The pointer type is not checked against the resolved method, so the token must name a
        // static method that takes no arguments and returns a pointer, or calls through it go
        // wrong.
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
