using System.Threading.Tasks;

namespace PaintDotNet;

internal static class DisposableItemsExtensions
{
    /// <summary>Disposes each item (<see cref="DisposableUtil.FreeItems{T}"/> in the receiver's form).</summary>
    public static void FreeItems<T>(this IEnumerable<T?>? items)
        where T : class, IDisposable
    {
        DisposableUtil.FreeItems(items);
    }
}
