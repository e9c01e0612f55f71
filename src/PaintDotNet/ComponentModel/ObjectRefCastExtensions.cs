using System;

namespace PaintDotNet.ComponentModel;

internal static class ObjectRefCastExtensions
{
    /// <summary>
    /// Takes the caller's reference and gives it back as a <typeparamref name="TTo"/>: the object
    /// itself when it is one, else a new reference to it as that interface (the caller's
    /// reference is then released). An object that cannot be had as <typeparamref name="TTo"/> is
    /// an error, and the caller's reference is released all the same.
    /// </summary>
    public static TTo CastOrThrow<TFrom, TTo>(this TFrom objectRef)
        where TFrom : class, IObjectRef
        where TTo : class, IObjectRef
    {
        ArgumentNullException.ThrowIfNull(objectRef);

        if (objectRef is TTo result)
        {
            return result;
        }

        try
        {
            TTo? newRef = objectRef.TryCreateRef<TTo>();
            if (newRef is null)
            {
                throw new InvalidCastException($"The {typeof(TFrom).Name} cannot be had as {typeof(TTo).Name}");
            }

            return newRef;
        }
        finally
        {
            objectRef.Dispose();
        }
    }
}
