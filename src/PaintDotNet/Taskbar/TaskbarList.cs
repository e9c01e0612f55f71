/*
 * Exposes the taskbar button's overlay icon, progress state and progress value through the
 * ITaskbarList interface by wrapping a native ITaskbarList4 COM object. Instance lazily creates
 * the object in-process, calls HrInit, wraps it with ComObjectRef.CreateRef and caches the result.
 * If a non-critical exception occurs, it caches a do-nothing implementation instead, so callers
 * never need a null check. Each call acquires a SelfHandle, which checks the wrapper is not
 * disposed, lends out the native pointer without adding a reference and keeps the wrapper
 * reachable until the call ends.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Taskbar.Proxies;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Taskbar;

[ComObjectRefImpl<ITaskbarList4>]
internal class TaskbarList : ComObjectRef, ITaskbarList
{
    /// <summary>
    /// Fallback whose methods ignore every argument, so taskbar updates silently do nothing when
    /// the COM object could not be created.
    /// </summary>
    private sealed class DummyImpl
        : RefTrackedObject, ITaskbarList
    {
        public void SetOverlayIcon(nint hwnd, nint hIcon, string description)
        {
        }

        public void SetProgressState(nint hwnd, TaskbarProgressState state)
        {
        }

        public void SetProgressValue(nint hwnd, long completed, long total)
        {
        }
    }

    /// <summary>
    /// Scoped accessor used with using around each native call; as a ref struct it cannot be stored
    /// on the heap, so the borrowed pointer cannot outlive the call.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly TaskbarList self;

        public unsafe ITaskbarList4* pTaskbarList4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ITaskbarList4*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(TaskbarList self)
        {
            // Throws before any pointer is lent out if the wrapper has already been disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so it cannot be finalized, and its
            // native object released, while the borrowed pointer is in use.
            GC.KeepAlive(self);
        }
    }

    private static ITaskbarList? instance;

    public static ITaskbarList Instance
    {
        get
        {
            if (instance is null)
            {
                ITaskbarList newInstance;

                try
                {
                    newInstance = CreateInstance();
                }
                catch (Exception ex)
                {
                    // Exceptions flagged by IsCriticalNonOomException propagate; any other
                    // failure, such as an error HRESULT from CoCreateInstance or HrInit, falls
                    // back to the no-op implementation.
                    if (ex.IsCriticalNonOomException())
                    {
                        throw;
                    }

                    newInstance = new DummyImpl();
                }

                // The result, whether real or no-op, is stored so later reads return it without
                // trying creation again.
                instance = newInstance;
            }

            return instance;
        }
    }

    private static unsafe HRESULT CreateNativeInstance(ITaskbarList4** ppTaskbarList)
    {
        var hr = CoCreateInstance(
            __uuidof<TerraFX.Interop.Windows.TaskbarList>(),
            null,
            (uint)CLSCTX.CLSCTX_INPROC_SERVER,
            __uuidof<ITaskbarList4>(),
            (void**)ppTaskbarList);

        return hr;
    }

    private static unsafe ITaskbarList4* CreateNativeInstance()
    {
        using var spTaskbarList = new ComPtr<ITaskbarList4>();
        CreateNativeInstance(spTaskbarList.GetAddressOf()).ThrowOnError();
        // Detach hands the reference to the caller; without it, the using disposal would release
        // the object being returned.
        return spTaskbarList.Detach();
    }

    private static unsafe ITaskbarList CreateInstance()
    {
        using var spTaskbarList = new ComPtr<ITaskbarList4>();
        CreateNativeInstance(spTaskbarList.GetAddressOf()).ThrowOnError();
        // HrInit must succeed before the other ITaskbarList methods are used, so a failure throws
        // here and no half-initialized object is wrapped.
        spTaskbarList.Get()->HrInit().ThrowOnError();
        return ComObjectRef.CreateRef<ITaskbarList>(spTaskbarList).NotNull();
    }

    public unsafe TaskbarList(ITaskbarList4* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe void SetOverlayIcon(nint hwnd, nint hIcon, string description)
    {
        using var handle = AcquireSelfHandle();

        // Pins the string for the native call; a null description yields a null pointer, which is
        // passed through as is.
        fixed (char* pDescription = description)
        {
            handle.pTaskbarList4->SetOverlayIcon(
                (HWND)hwnd,
                (HICON)hIcon,
                pDescription).ThrowOnError();
        }
    }

    public unsafe void SetProgressState(nint hwnd, TaskbarProgressState state)
    {
        using var handle = AcquireSelfHandle();

        // The cast requires each TaskbarProgressState value to equal the matching TBPFLAG value.
        handle.pTaskbarList4->SetProgressState(
            (HWND)hwnd,
            (TBPFLAG)state).ThrowOnError();
    }

    public unsafe void SetProgressValue(nint hwnd, long completed, long total)
    {
        using var handle = AcquireSelfHandle();

        // The unchecked casts keep the bits, so a negative long such as -1 arrives as
        // 18446744073709551615.
        handle.pTaskbarList4->SetProgressValue(
            (HWND)hwnd,
            unchecked((ulong)completed),
            unchecked((ulong)total)).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe TaskbarList Create(ITaskbarList4* pObject)
    {
        return new TaskbarList(pObject);
    }

    internal static unsafe TaskbarList? TryCreate(IUnknown* pUnknown)
    {
        using var spComObject = new ComPtr<ITaskbarList4>();

        // Returns null rather than throwing when the object does not support ITaskbarList4.
        return pUnknown->QueryInterface(
            __uuidof<ITaskbarList4>(),
            (void**)spComObject.GetAddressOf()).SUCCEEDED
            ? Create(spComObject)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ITaskbarList4* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new TaskbarListProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spComObject = new ComPtr<ITaskbarList4>();

        return pUnknown->QueryInterface(
            __uuidof<ITaskbarList4>(),
            (void**)spComObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spComObject, proxyOptions)
            : null;
    }
}
