using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// The reference operations every <see cref="IObjectRef"/> has, built on
/// <see cref="IObjectRef.TryCreateRef(Type, out IObjectRef?)"/>.
/// </summary>
internal static partial class ObjectRefExtensions
{
    /// <summary>
    /// A new reference to the object as the interface; the caller disposes it.
    /// Throws when the object is disposed or does not support the interface.
    /// </summary>
    public static IObjectRef CreateRef(this IObjectRef objectRef, Type interfaceType)
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        switch (objectRef.TryCreateRef(interfaceType, out IObjectRef? newObjectRef))
        {
            case true:
                return newObjectRef!;

            case false:
                throw new InterfaceNotSupportedException(interfaceType);

            default:
                throw new ObjectDisposedException(objectRef.GetType().FullName);
        }
    }

    /// <summary>
    /// A new reference to the object itself (as <see cref="IObjectRef"/>).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IObjectRef CreateRef(this IObjectRef objectRef)
    {
        return CreateRef(objectRef, typeof(IObjectRef));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TInterface CreateRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        return (TInterface)CreateRef(objectRef, typeof(TInterface));
    }

    /// <summary>
    /// Null when the object is disposed or does not support the interface.
    /// </summary>
    public static IObjectRef? TryCreateRef(this IObjectRef objectRef, Type interfaceType)
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        return objectRef.TryCreateRef(interfaceType, out IObjectRef? newObjectRef) == true
            ? newObjectRef
            : null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TInterface? TryCreateRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        return (TInterface?)TryCreateRef(objectRef, typeof(TInterface));
    }

    /// <summary>
    /// A proxy of the object as the interface <typeparamref name="TInterface"/>, made by that
    /// interface's proxy factory; the options say whether the proxy takes a reference of its own
    /// and what disposing it does to the object. Throws when no factory serves the interface.
    /// </summary>
    public static TInterface CreateProxy<TInterface>(this TInterface objectRef, ObjectRefProxyOptions proxyOptions = ObjectRefProxyOptions.Default)
        where TInterface : class, IObjectRef
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        ObjectRefProxyFactory factory = ObjectRefProxyFactoryMap.Instance.GetProxyFactory(typeof(TInterface));
        return (TInterface)(object)factory.CreateProxy(objectRef, proxyOptions);
    }

    /// <summary>
    /// Follows the proxies' inner references down to the object they all stand for.
    /// </summary>
    public static IObjectRef GetInnermostRef(this IObjectRef objectRef)
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        IObjectRef current = objectRef;
        while (current is IObjectRefProxy proxy && proxy.InnerRef is { } innerRef && !ReferenceEquals(innerRef, current))
        {
            current = innerRef;
        }

        return current;
    }

    /// <summary>
    /// True when both stand for the same object (both null counts as equal).
    /// </summary>
    public static bool InnermostRefEquals(this IObjectRef? objectRef, IObjectRef? other)
    {
        if (objectRef is null || other is null)
        {
            return objectRef is null && other is null;
        }

        return ReferenceEquals(objectRef.GetInnermostRef(), other.GetInnermostRef());
    }

    /// <summary>
    /// Takes over the caller's reference: returned as is when it already is a
    /// <typeparamref name="TInterface"/>, otherwise exchanged for a new reference of that
    /// interface, and the old one disposed.
    /// </summary>
    public static TInterface CastOrTransferRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        if (objectRef is TInterface result)
        {
            return result;
        }

        try
        {
            return objectRef.CreateRef<TInterface>();
        }
        finally
        {
            objectRef.Dispose();
        }
    }

    /// <summary>
    /// Borrows the object as <typeparamref name="TInterface"/> when it is one (the handle owns
    /// nothing), or else holds a new reference that the handle's Dispose releases. The handle has
    /// no reference when neither works.
    /// </summary>
    public static RefHandle<TInterface> TryCastOrCreateRefUnsafe<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        if (objectRef is TInterface borrowed)
        {
            return new RefHandle<TInterface>(borrowed, false);
        }

        TInterface? newRef = objectRef.TryCreateRef<TInterface>();
        return newRef is null
            ? RefHandle<TInterface>.Null
            : new RefHandle<TInterface>(newRef, true);
    }

    /// <summary>
    /// The handle that <see cref="TryCastOrCreateRefUnsafe{TInterface}"/> gives: the object itself
    /// when it is a <typeparamref name="TInterface"/>, else a new reference, else no reference.
    /// </summary>
    public static RefHandle<TInterface> TryCastOrCreateRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        return objectRef.TryCastOrCreateRefUnsafe<TInterface>();
    }

    /// <summary>
    /// As <see cref="TryCastOrCreateRef{TInterface}"/>, but the object must be reachable as a
    /// <typeparamref name="TInterface"/>: a handle without a reference is an error.
    /// </summary>
    public static RefHandle<TInterface> CastOrCreateRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        RefHandle<TInterface> handle = objectRef.TryCastOrCreateRefUnsafe<TInterface>();
        if (!handle.HasRef)
        {
            throw new InvalidCastException($"The object cannot be had as {typeof(TInterface).Name}");
        }

        return handle;
    }

    /// <summary>
    /// The form of <see cref="CastOrCreateRef{TInterface}"/> that the wrappers name: the handle
    /// borrows the object or owns a new reference, and an object that cannot be had as
    /// <typeparamref name="TInterface"/> is an error.
    /// </summary>
    public static RefHandle<TInterface> CastOrCreateRefUnsafe<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        return objectRef.CastOrCreateRef<TInterface>();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UnsafeObjectRef CreateUnsafeRef(this IObjectRef objectRef)
    {
        return UnsafeObjectRef.Create(objectRef);
    }

    /// <summary>
    /// A counted reference held for a stack scope, or none (HasRef false) when the object is
    /// already disposed: the check that an object is still alive before working on it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static UnsafeObjectRef TryCreateUnsafeRef(this IObjectRef objectRef)
    {
        return UnsafeObjectRef.TryCreate(objectRef);
    }
}
