#nullable enable

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// The index check of Validation for a list that is not an IReadOnlyCollection (an IList of
    /// the older code). Lists that are both keep using Validation's own method.
    /// </summary>
    internal static class ValidationListExtensions
    {
        public static Validation IsIndexInBounds<T>(this Validation validation, IList<T>? list, int index, [CallerArgumentExpression(nameof(index))] string? paramName = null)
        {
            if (list is null)
            {
                return validation.IsNotNull(list, nameof(list));
            }

            // [0, Count - 1] is the same set of indexes as [0, Count); an empty list holds none.
            return validation.IsValueInRange(index, 0, list.Count - 1, paramName);
        }
    }
}
