/*
 * Wraps an IFileTypeInfo in an ObjectRefProxy so that callers reach the file type's description
 * only through the proxy. Every property and method first calls the proxy's own VerifyNotDisposed
 * and then forwards to InnerRef, returning the inner result unchanged. No state is kept here
 * beyond what the base holds. The constructor also runs VerifyNotDisposed on the wrapped object
 * itself.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeInfoProxy
    : ObjectRefProxy<IFileTypeInfo>,
      IFileTypeInfo
{
    /// <summary>
    /// The base constructor takes objectRef and proxyOptions first; the check that follows runs on
    /// the wrapped object, not on the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeInfoProxy(IFileTypeInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public string OptionsSerializationKey
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Every member below uses this check-then-forward order; keep the check first when
            // adding members, so the wrapped object is only touched after the proxy has passed it.
            VerifyNotDisposed();
            return InnerRef.OptionsSerializationKey;
        }
    }

    public PluginBlockReason PluginBlockReason
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PluginBlockReason;
        }
    }

    public string AssemblyLocation
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.AssemblyLocation;
        }
    }
    public bool IsBuiltIn
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.IsBuiltIn;
        }
    }
    public string Name
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.Name;
        }
    }
    public PluginType PluginType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.PluginType;
        }
    }
    /// <summary>
    /// SupportInfo is handed back exactly as InnerRef returns it; this class does not wrap it in
    /// another proxy.
    /// </summary>
    public IPluginSupportInfo SupportInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.SupportInfo;
        }
    }
    public Type Type
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.Type;
        }
    }
    /// <summary>
    /// Equality is decided entirely by the wrapped object, and other is passed unchanged, so
    /// comparing against this proxy depends on how InnerRef treats a proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(IPluginInfo other)
    {
        VerifyNotDisposed();
        return InnerRef.Equals(other);
    }
    /// <summary>
    /// Obsolete with error set to true, so any direct call in compiled code is a build error; the
    /// body still forwards through InnerRef's IInternalImpl after the usual check.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
    /// <summary>
    /// The new IFileType comes back from InnerRef as-is; nothing here wraps it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileType CreateInstance()
    {
        VerifyNotDisposed();
        return InnerRef.CreateInstance();
    }
    public bool IsSavingConfigurable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.IsSavingConfigurable;
        }
    }
    /// <summary>
    /// The extension lists are whatever the inner getters return, so callers receive the same list
    /// objects the wrapped info hands out.
    /// </summary>
    public IReadOnlyList<string> LoadExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.LoadExtensions;
        }
    }
    public IReadOnlyList<string> SaveExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.SaveExtensions;
        }
    }
    public bool SupportsCancellationExceptions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsCancellationExceptions;
        }
    }
    public bool SupportsSavingLayers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsSavingLayers;
        }
    }
    /// <summary>
    /// The IFileTypeInfo overload of Equals, like the IPluginInfo one, leaves the comparison to
    /// InnerRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(IFileTypeInfo other)
    {
        VerifyNotDisposed();
        return InnerRef.Equals(other);
    }
}
