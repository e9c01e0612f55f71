#nullable enable

using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// Registrations sharing an IID are kept in sorted order so that CreateCcwInstance tries them
    /// deterministically.
    /// </summary>
    private readonly record struct CcwRegistration(ComObjectFactory Factory, bool IsPrimaryIID, string ManagedTypeName)
        : IComparable<CcwRegistration>,
          IEquatable<CcwRegistration>
    {
        public ComObjectFactory Factory { get; init; } = Factory;
        public bool IsPrimaryIID { get; init; } = IsPrimaryIID;
        public string ManagedTypeName { get; init; } = ManagedTypeName;

        /// <summary>
        /// Primary registrations sort before base-interface ones, and ties are broken by ordinal
        /// comparison of the managed type name. For example, a primary "B" comes before a
        /// non-primary "A".
        /// </summary>
        public int CompareTo(CcwRegistration other)
        {
            return IsPrimaryIID != other.IsPrimaryIID
                ? IsPrimaryIID ? -1 : 1
                : string.CompareOrdinal(ManagedTypeName, other.ManagedTypeName);
        }
    }

    /// <summary>
    /// These dictionaries are not synchronized, so registration must finish before any concurrent
    /// lookup begins.
    /// </summary>
    private static readonly Dictionary<Guid, SortedList<CcwRegistration>> ccwFactories = [];
    private static readonly Dictionary<Guid, Type> nativeIidToManagedInterfaceType = [];

    /// <summary>
    /// Registers a factory method for creating CCW instances.
    /// </summary>
    /// <param name="ccwFactory">The factory to register.</param>
    /// <param name="interfaceType">The managed interface being wrapped.</param>
    /// <param name="iidccw">The IID for the CCW.</param>
    /// <param name="baseInterfaceIids">Additional IIDs supported by the factory.</param>
    /// <remarks>
    /// Thread-safety is the caller's responsibility.
    /// </remarks>
    public static void RegisterCcwFactory(
        ComObjectFactory ccwFactory,
        Type interfaceType,
        Guid iidccw,
        params ReadOnlySpan<Guid> baseInterfaceIids)
    {
        // The primary IID is added first. A duplicate primary IID throws in Dictionary.Add before
        // any factory list is changed.
        AddCcwRegistration(iidccw, interfaceType, ccwFactory, isPrimaryIID: true);

        foreach (Guid baseInterfaceIID in baseInterfaceIids)
        {
            AddCcwRegistration(baseInterfaceIID, interfaceType, ccwFactory, isPrimaryIID: false);
        }
    }

    /// <summary>
    /// Registers a CCW factory implementation.
    /// </summary>
    /// <typeparam name="TCcw">The COM type.</typeparam>
    /// <typeparam name="TIManaged">The .NET interface implemented.</typeparam>
    public static unsafe void RegisterCcwFactory<TCcw, TIManaged>(Guid iid, params ReadOnlySpan<Guid> baseInterfaceIids)
        where TCcw : unmanaged, IUnknown.Interface, IComCallableWrapper<TIManaged>
        where TIManaged : class
    {
        ComObjectFactory ccwFactory = new ComObjectFactory(CreateCcwInstance<TCcw, TIManaged>);
        RegisterCcwFactory(ccwFactory, typeof(TIManaged), iid, baseInterfaceIids);
    }

    private static void AddCcwRegistration(Guid iid, Type interfaceType, ComObjectFactory ccwFactory, bool isPrimaryIID)
    {
        if (isPrimaryIID)
        {
            // Dictionary.Add throws on a duplicate key, so each primary IID can map to only one
            // managed interface type.
            nativeIidToManagedInterfaceType.Add(iid, interfaceType);
        }

        if (!ccwFactories.TryGetValue(iid, out var factories))
        {
            factories = new SortedList<CcwRegistration>();
            ccwFactories.Add(iid, factories);
        }

        // Registrations that compare equal (the same primacy and type name) are both kept, in the
        // order they were registered.
        factories.Add(new CcwRegistration(
            ccwFactory,
            isPrimaryIID,
            interfaceType.FullName ?? interfaceType.Name));
    }

    /// <summary>
    /// Creates a CCW instance using the factories registered for <paramref name="iidccw"/>.
    /// </summary>
    /// <param name="iidccw">IID for the CCW type.</param>
    /// <param name="pUnkOuter">The <see langword="IUnknown" /> interface of the outer object for aggregation purposes.</param>
    /// <param name="object">A managed class instance.</param>
    /// <param name="riid">The interface that is to be used for communication with the created object.</param>
    /// <param name="ppvObject">When successful this parameter will be the created object.</param>
    /// <returns>The result of the first factory that does not return E_NOINTERFACE.</returns>
    public static unsafe HRESULT CreateCcwInstance(
        Guid iidccw,
        IUnknown* pUnkOuter,
        object? @object,
        Guid* riid,
        void** ppvObject)
    {
        // Both pointers are checked before *ppvObject is cleared, because the write would
        // dereference null.
        if (riid is null || ppvObject is null)
        {
            return E.E_POINTER;
        }

        *ppvObject = null;

        if (!ccwFactories.TryGetValue(iidccw, out var factories))
        {
            return E.E_NOINTERFACE;
        }

        // If the factory list is empty, the result stays E_NOINTERFACE.
        HRESULT returnValue = E.E_NOINTERFACE;
        // Factories are tried in sorted order, primary registrations first, and only E_NOINTERFACE
        // moves on to the next one.
        for (int i = 0, n = factories.Count; i < n; ++i)
        {
            returnValue = factories[i].Factory.CreateInstance(pUnkOuter, @object, riid, ppvObject);

            // Any result other than E_NOINTERFACE terminates enumeration, whether successful or not.
            if (returnValue != E.E_NOINTERFACE)
            {
                break;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Allocates zero-initialized memory suitable for exposure as a COM type.
    /// </summary>
    /// <typeparam name="T">A native type to allocate.</typeparam>
    /// <returns>An instance of a COM type, which may need further initialization.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NativeAlloc<T> TryAllocComObject<T>()
        where T : unmanaged
    {
        // Must zero-init.
        return NativeAlloc.TryNew<T>(true);
    }

    /// <summary>
    /// Frees memory allocated by <see cref="TryAllocComObject{T}"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void FreeComObject<T>(ref T instance)
        where T : unmanaged
    {
        // The size passed here must match the size TryAllocComObject<T> allocated, so T has to be
        // the same type used for the allocation.
        NativeAlloc.Free(Unsafe.AsPointer(ref instance), (nuint)sizeof(T));
    }

    /// <summary>
    /// Retrieves the requested interface from an <see cref="IComObject"/>, an object reference, or a dynamically
    /// created CCW for the given object. The returned interface is AddRef'd upon success.
    /// </summary>
    /// <param name="object">The managed object to act upon.</param>
    /// <param name="iid">The IID of the requested interface.</param>
    /// <param name="ppvObject">Receives the requested interface.</param>
    /// <returns><see langword="S_OK" /> if successful, S_FALSE for a null object, E_* otherwise.</returns>
    public static unsafe HRESULT GetIUnknown(object? @object, Guid iid, void** ppvObject)
    {
        if (ppvObject is null)
            return E.E_POINTER;

        *ppvObject = null;

        // A null object is not an error. It yields S_FALSE with *ppvObject set to null.
        if (@object is null)
            return S.S_FALSE;

        // This throws for a disposed object instead of handing out an interface to it.
        if (@object is IIsDisposed isDisposable)
            isDisposable.VerifyNotDisposed();

        // IComObject instances expose their own internal data.
        if (@object is IComObject comObject)
        {
            HRESULT hr = comObject.QueryInterface(in iid, ppvObject);

            // Only E_NOINTERFACE falls through to the ref and dynamic CCW paths. Any other failure
            // is returned as is.
            if (hr != E.E_NOINTERFACE)
                return hr;
        }

        if (@object is IObjectRefProxy refProxy)
        {
            // This recurses on the innermost reference, so the same IComObject, ref and CCW checks
            // are applied to the unwrapped object.
            return GetIUnknown(refProxy.GetInnermostRef(), iid, ppvObject);
        }
        else if (@object is IObjectRef objRef)
        {
            // The temporary ref is disposed at the end of this scope. Any interface written to
            // ppvObject carries its own AddRef from QueryInterface.
            using var refCom = objRef.TryCastOrCreateRefUnsafe<IComObjectRef>();

            if (refCom.HasRef)
            {
                HRESULT hr = refCom.Ref.QueryInterface(in iid, ppvObject);

                if (hr != E.E_NOINTERFACE)
                    return hr;
            }
        }

        DynamicCcwHolder holder;
        try
        {
            holder = DynamicCcwHolder.GetOrCreate(@object);
        }
        catch (Exception ex)
        {
            // Exceptions are turned into their HResult because this method reports failure through
            // an HRESULT.
            return new HRESULT(ex.HResult);
        }

        ComPtr<IUnknown> dynamicCcw = default;
        try
        {
            // The holder's CCW comes back AddRef'd into dynamicCcw, and the finally block releases
            // it. The caller's reference comes from QueryInterface.
            HRESULT hr = holder.GetOrCreateCcw(dynamicCcw.GetAddressOf());

            if (hr.SUCCEEDED)
            {
                hr = dynamicCcw.Get()->QueryInterface(&iid, ppvObject);
            }

            return hr;
        }
        finally
        {
            dynamicCcw.Dispose();
        }
    }

    /// <summary>
    /// Equivalent to <see cref="GetIUnknown(object, Guid, void**)"/> with the IID of <typeparamref name="T"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe HRESULT GetIUnknown<T>(object? @object, T** ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return GetIUnknown(@object, __uuidof<T>(), (void**)ppObject);
    }

    /// <summary>
    /// Equivalent to <see cref="GetIUnknown(object, Guid, void**)"/> with the IID of <typeparamref name="T"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe HRESULT GetIUnknown<T>(object? @object, ref T* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        T* pT = null;
        // The result goes to a local first so that ppObject is always assigned, and is null on
        // failure.
        HRESULT hr = GetIUnknown(@object, __uuidof<T>(), (void**)&pT);
        ppObject = pT;
        return hr;
    }

    /// <summary>
    /// Equivalent to <see cref="GetIUnknown(object, Guid, void**)"/> with the IID of <typeparamref name="T"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe HRESULT GetIUnknown<T>(object? @object, ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        // This cast relies on ComPtr<T> being laid out as a single T* pointer.
        return GetIUnknown(@object, __uuidof<T>(), (void**)ppObject);
    }
}
