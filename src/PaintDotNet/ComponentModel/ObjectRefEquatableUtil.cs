using System;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// <see cref="object.Equals(object?)"/> for object references that compare through an interface:
/// the other object counts when it can be had as that interface (itself, or a new reference that a
/// proxy or wrapper gives), and the interface's <see cref="IEquatable{T}.Equals(T)"/> decides.
/// </summary>
internal static class ObjectRefEquatableUtil
{
    public static bool Equals<TInterface>(this TInterface self, object? obj)
        where TInterface : class, IObjectRef, IEquatable<TInterface>
    {
        ArgumentNullException.ThrowIfNull(self);
        if (obj is TInterface other)
        {
            return ReferenceEquals(self, other) || self.Equals(other);
        }

        if (obj is not IObjectRef objectRef)
        {
            return false;
        }

        using RefHandle<TInterface> handle = objectRef.TryCastOrCreateRef<TInterface>();
        return handle.HasRef && self.Equals(handle.Ref);
    }
}
