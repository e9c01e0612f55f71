/*
 * Wraps the shell's ITaskbarList4 COM object to set a window's taskbar overlay icon and progress,
 * and exposes a lazily created shared instance through Instance. Instance calls CreateInstance,
 * which creates the COM object with CoCreateInstance, calls HrInit and wraps the pointer through
 * ComObjectRef.CreateRef. If that throws a non-critical exception, a do-nothing DummyImpl is
 * cached instead, so callers can use the taskbar without checking. Each instance method acquires a
 * SelfHandle, which checks disposal and keeps this wrapper alive until the native call returns,
 * then turns a failing HRESULT into an exception.
 */
using TerraFX.Interop.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Taskbar.Proxies;

namespace PaintDotNet.Taskbar;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<ITaskbarList4>]
internal class TaskbarList
    : ComObjectRef
    , ITaskbarList
{
    private static ITaskbarList? instance = null;

    public static ITaskbarList Instance
    {
        get
        {
            // Once the first call has stored either the COM wrapper or the fallback, creation is
            // never attempted again, even when the fallback was stored.
            if (instance is null)
            {
                ITaskbarList newInstance;

                try
                {
                    newInstance = CreateInstance();
                }
                catch (Exception ex) when (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }
                catch
                {
                    newInstance = new DummyImpl();
                }

                instance = newInstance;
            }

            return instance;
        }
    }

    static unsafe HRESULT CreateNativeInstance(ITaskbarList4** ppTaskbarList)
    {
        // The first GUID names the TaskbarList coclass and the second names the interface
        // requested from it; the object is created in-process.
        var iid = Windows.__uuidof<TerraFX.Interop.Windows.TaskbarList>();
        var iid2 = Windows.__uuidof<ITaskbarList4>();

        var hr = Windows.CoCreateInstance(
            iid,
            null,
            (uint)CLSCTX.CLSCTX_INPROC_SERVER,
            iid2,
            (void**)ppTaskbarList);

        return hr;
    }

    static unsafe ITaskbarList4* CreateNativeInstance()
    {
        using var spTaskbarList = default(ComPtr<ITaskbarList4>);

        var hr = CreateNativeInstance(spTaskbarList.GetAddressOf());
        hr.ThrowOnError();

        // Detach hands the reference to the caller, so the using disposal of the ComPtr does not
        // release it.
        var pTaskbarList = spTaskbarList.Detach();
        return pTaskbarList;
    }

    static unsafe ITaskbarList CreateInstance()
    {
        using var spTaskbarList = default(ComPtr<ITaskbarList4>);

        var hr = CreateNativeInstance(spTaskbarList.GetAddressOf());
        hr.ThrowOnError();

        // ITaskbarList requires HrInit before its other methods are called; a failure here throws,
        // and Instance then stores the fallback.
        var hr2 = spTaskbarList.Get()->HrInit();
        hr2.ThrowOnError();

        // NotNull throws, with the given text, if CreateRef returns null.
        var tl = ComObjectRef
            .CreateRef<ITaskbarList>((void*)spTaskbarList.Get())
            .NotNull("ComObjectRef.CreateRef<ITaskbarList>(spTaskbarList)");

        return tl;
    }

    public unsafe TaskbarList(ITaskbarList4* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe void SetOverlayIcon(nint hwnd, nint hIcon, string description)
    {
        using var self = this.AcquireSelfHandle();

        // fixed pins the string and gives a pointer to its null-terminated characters for the
        // native call; a null description gives a null pointer.
        fixed (char* description2 = description)
        {
            self.pTaskbarList4->SetOverlayIcon(
                (HWND)hwnd,
                (HICON)hIcon,
                description2)
                .ThrowOnError();
        }
    }

    public unsafe void SetProgressState(nint hwnd, TaskbarProgressState state)
    {
        using var self = this.AcquireSelfHandle();

        self.pTaskbarList4->SetProgressState(
            (HWND)hwnd,
            state)
            .ThrowOnError();
    }

    public unsafe void SetProgressValue(nint hwnd, long completed, long total)
    {
        using var self = this.AcquireSelfHandle();

        // Counts are cast to ulong, so a negative value such as -1 reaches the shell as
        // 18446744073709551615.
        self.pTaskbarList4->SetProgressValue(
            (HWND)hwnd,
            (ulong)completed,
            (ulong)total)
            .ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe TaskbarList Create(ITaskbarList4* pObject)
    {
        var taskbarList = new TaskbarList(pObject);
        return taskbarList;
    }

    /// <summary>
    /// Returns null rather than throwing when the object does not support ITaskbarList4.
    /// </summary>
    internal static unsafe TaskbarList? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<ITaskbarList4>);
        var iid = Windows.__uuidof<ITaskbarList4>();
        var hr = pUnknown->QueryInterface(iid, (void**)spObject.GetAddressOf());

        if (hr.SUCCEEDED)
        {
            return Create(spObject.Get());
        }
        else
        {
            return null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ITaskbarList4* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        var proxy = new TaskbarListProxy(innerRef, pObject, proxyOptions);
        return proxy;
    }

    /// <summary>
    /// Like TryCreate, returns null rather than throwing when QueryInterface for ITaskbarList4
    /// fails.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<ITaskbarList4>);
        var iid = Windows.__uuidof<ITaskbarList4>();
        var hr = pUnknown->QueryInterface(iid, (void**)spObject.GetAddressOf());

        if (hr.SUCCEEDED)
        {
            return CreateProxy(innerRef, spObject.Get(), proxyOptions);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Fallback stored when the COM object cannot be created; every method does nothing, so taskbar
    /// updates are dropped instead of failing.
    /// </summary>
    private sealed class DummyImpl
        : RefTrackedObject
        , ITaskbarList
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
    /// Stack-only handle taken for each call. The constructor checks disposal, and Dispose calls
    /// GC.KeepAlive, so the wrapper cannot be collected while the raw pointer from pTaskbarList4 is
    /// in use.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly TaskbarList self;

        /// <summary>
        /// Reads the stored native pointer without adding a reference, so it is usable only while
        /// this handle keeps the wrapper alive.
        /// </summary>
        public unsafe ITaskbarList4* pTaskbarList4 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => (ITaskbarList4*)this.self.DangerousGetNativeObjectNoAddRef(); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(TaskbarList self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(this.self);
        }
    }
}
