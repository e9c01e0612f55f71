namespace PaintDotNet.ComponentModel;

internal static partial class ObjectRefExtensions
{
    /// <summary>
    /// The trying form of CastOrTransferRef: when the object is (or gives a reference of)
    /// <typeparamref name="TInterface"/>, the caller's reference is taken over (returned as is, or
    /// exchanged for the new one and disposed); otherwise null is returned and the caller keeps its
    /// reference.
    /// </summary>
    public static TInterface? TryCastOrTransferRef<TInterface>(this IObjectRef objectRef)
        where TInterface : class, IObjectRef
    {
        System.ArgumentNullException.ThrowIfNull(objectRef);
        if (objectRef is TInterface result)
        {
            return result;
        }

        TInterface? newRef = objectRef.TryCreateRef<TInterface>();
        if (newRef is not null)
        {
            objectRef.Dispose();
        }

        return newRef;
    }
}
