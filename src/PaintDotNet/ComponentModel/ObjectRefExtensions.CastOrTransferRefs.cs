namespace PaintDotNet.ComponentModel;

internal static partial class ObjectRefExtensions
{
    /// <summary>
    /// CastOrTransferRef for each element: the elements' references are taken over by the returned
    /// list, which holds <typeparamref name="TInterface"/> references the caller disposes. The
    /// elements are read at once, so when <paramref name="disposeSource"/> is true the enumerable
    /// itself is disposed before returning.
    /// </summary>
    public static IEnumerable<TInterface> CastOrTransferRefs<TInterface>(this IObjectRefEnumerable objectRefs, bool disposeSource)
        where TInterface : class, IObjectRef
    {
        System.ArgumentNullException.ThrowIfNull(objectRefs);
        try
        {
            List<TInterface> results = new();
            foreach (IObjectRef objectRef in objectRefs)
            {
                results.Add(objectRef.CastOrTransferRef<TInterface>());
            }

            return results;
        }
        finally
        {
            if (disposeSource)
            {
                objectRefs.Dispose();
            }
        }
    }
}
