/*
 * Wraps a native IPersist or IPersistStream COM pointer in managed objects that read the class ID,
 * query the dirty flag and maximum size, and load or save through a .NET Stream. Every member
 * first acquires a SelfHandle, which checks that the wrapper is not disposed and exposes the raw
 * interface pointer without an AddRef. Disposing that handle keeps the wrapper reachable until the
 * native call has returned. The static TryCreate and TryCreateProxy helpers query an arbitrary
 * IUnknown for the interface. They return null when the interface is not supported, and otherwise
 * pass the queried pointer to Create or CreateProxy. PersistStream derives from Persist and hides
 * its SelfHandle with one typed for IPersistStream.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using char8_t = System.Byte;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop.Proxies;
using Microsoft.Win32.SafeHandles;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

[ComObjectRefImpl<TerraFX.Interop.Windows.IPersist>]
internal class Persist : ComObjectRef, IPersist
{
    public unsafe Persist(TerraFX.Interop.Windows.IPersist* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// GetClassID writes into a stack Guid, and a failing HRESULT is raised through ThrowOnError
    /// rather than returning that Guid.
    /// </summary>
    public unsafe Guid ClassID
    {
        get
        {
            using var self = AcquireSelfHandle();

            Guid guid;
            self.pPersist->GetClassID(&guid).ThrowOnError();
            return guid;
        }
    }

    /// <summary>
    /// Native calls go through this handle so that the disposed check happens before the pointer is
    /// read; acquire it with using so that Dispose runs after the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]

    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe Persist Create(TerraFX.Interop.Windows.IPersist* pObject)
    {
        return new(pObject);
    }

    /// <summary>
    /// The ComPtr receives the queried interface and is released when the method returns, whether
    /// or not QueryInterface succeeded; a failed query such as E_NOINTERFACE gives null rather than
    /// an exception.
    /// </summary>
    internal static unsafe Persist? TryCreate(IUnknown* pUnknown)
    {
        using var pPersist = default(ComPtr<TerraFX.Interop.Windows.IPersist>);

        if (pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPersist>(), (void**)pPersist.GetAddressOf()).SUCCEEDED)
        {
            return Create(pPersist.Get());
        }
        else
        {
            return null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IPersist* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new PersistProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Performs the same query as TryCreate, but wraps the IPersist pointer in a PersistProxy bound
    /// to innerRef and proxyOptions.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var pPersist = default(ComPtr<TerraFX.Interop.Windows.IPersist>);

        if (pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPersist>(), (void**)pPersist.GetAddressOf()).SUCCEEDED)
        {
            return CreateProxy(innerRef, pPersist.Get(), proxyOptions);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Because it is a ref struct it can only live on the stack, so it cannot outlive the call that
    /// acquired it.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly Persist self;

        /// <summary>
        /// Returns the stored pointer without an AddRef, so the pointer holds only while the
        /// wrapper is alive and not disposed.
        /// </summary>
        public unsafe TerraFX.Interop.Windows.IPersist* pPersist
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.Windows.IPersist*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(
            Persist self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so the GC cannot collect it while the
            // raw pointer from pPersist is still in use.
            GC.KeepAlive(this.self);
        }
    }
}

[ComObjectRefImpl<TerraFX.Interop.Windows.IPersistStream>]
internal class PersistStream : Persist, IPersistStream
{
    /// <summary>
    /// IPersistStream derives from IPersist, so the same pointer is also valid as an IPersist for
    /// the base class.
    /// </summary>
    public unsafe PersistStream(TerraFX.Interop.Windows.IPersistStream* pObject)
        : base((TerraFX.Interop.Windows.IPersist*)pObject)
    {
    }

    public unsafe bool IsDirty
    {
        get
        {
            using var self = AcquireSelfHandle();

            // Failure codes throw; among the success codes only S_OK means dirty, so S_FALSE
            // returns false.
            var hr = self.pPersistStream->IsDirty();
            hr.ThrowOnError();
            return hr == S_OK;
        }
    }

    public unsafe long GetSizeMax()
    {
        using var self = AcquireSelfHandle();

        ULARGE_INTEGER size;
        self.pPersistStream->GetSizeMax(&size).ThrowOnError();
        // The unsigned size is converted with checked, so a value above long.MaxValue, such as
        // 2^63, throws OverflowException instead of turning negative.
        return checked((long)size.QuadPart);
    }

    public unsafe void Load(Stream stream)
    {
        using var self = AcquireSelfHandle();

        // The IStream reference is released in finally, so it is freed even when GetIUnknown or
        // the native Load throws.
        var pComStream = default(ComPtr<IStream>);
        try
        {
            var hr = ComObject.GetIUnknown(stream, &pComStream);
            hr.ThrowOnError();

            // The tunnel is opened before the native Load and is disposed only after
            // ThrowOnError(hr), so it spans the whole native call.
            using var tunnel = new ExceptionTunnel();
            hr = self.pPersistStream->Load(pComStream);
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            pComStream.Dispose();
        }
    }

    public unsafe void Save(Stream stream, bool clearDirty)
    {
        using var self = AcquireSelfHandle();

        var pComStream = default(ComPtr<IStream>);
        try
        {
            var hr = ComObject.GetIUnknown(stream, &pComStream);
            hr.ThrowOnError();

            using var tunnel = new ExceptionTunnel();
            hr = self.pPersistStream->Save(pComStream, clearDirty);
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            pComStream.Dispose();
        }
    }

    /// <summary>
    /// Hides the base method so that members here get a handle exposing pPersistStream, while the
    /// inherited Persist members keep using their own handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]

    protected new SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe PersistStream Create(TerraFX.Interop.Windows.IPersistStream* pObject)
    {
        return new(pObject);
    }

    internal static unsafe PersistStream? TryCreate(IUnknown* pUnknown)
    {
        using var pPersistStream = default(ComPtr<TerraFX.Interop.Windows.IPersistStream>);

        if (pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPersistStream>(), (void**)pPersistStream.GetAddressOf()).SUCCEEDED)
        {
            return Create(pPersistStream.Get());
        }
        else
        {
            return null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IPersistStream* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new PersistStreamProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var pPersistStream = default(ComPtr<TerraFX.Interop.Windows.IPersistStream>);

        if (pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPersistStream>(), (void**)pPersistStream.GetAddressOf()).SUCCEEDED)
        {
            return CreateProxy(innerRef, pPersistStream.Get(), proxyOptions);
        }
        else
        {
            return null;
        }
    }

    protected new readonly ref struct SelfHandle : IDisposable
    {
        private readonly PersistStream self;

        public unsafe TerraFX.Interop.Windows.IPersistStream* pPersistStream
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.Windows.IPersistStream*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(
            PersistStream self)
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
