using System;

namespace PaintDotNet
{
    /// <summary>
    /// <c>value.CloneT()</c>: ICloneable.Clone typed as the value's own type, for tokens, options
    /// and arrays that are copied before they are kept or handed on.
    /// </summary>
    internal static class CloneableExtensions
    {
        public static T CloneT<T>(this T value)
            where T : ICloneable
        {
            return (T)value.Clone();
        }
    }
}
