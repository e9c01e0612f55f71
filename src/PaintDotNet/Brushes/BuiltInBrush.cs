using System;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The IDs of the built-in brushes: a built-in brush's ID is the full name of its type, which
    /// BuiltInBrushFactory turns back into the type.
    /// </summary>
    internal static class BuiltInBrush
    {
        public static string GetBrushID<TBrush>()
            where TBrush : PdnBrush, IBuiltInBrush
        {
            return GetBrushInfo(typeof(TBrush)).ID;
        }

        public static BrushInfo GetBrushInfo(Type brushType)
        {
            ArgumentNullException.ThrowIfNull(brushType);

            if (!typeof(PdnBrush).IsAssignableFrom(brushType) || !typeof(IBuiltInBrush).IsAssignableFrom(brushType))
            {
                throw new ArgumentException($"{brushType.Name} is not a built-in brush", nameof(brushType));
            }

            return new BrushInfo(brushType.FullName!);
        }
    }
}
