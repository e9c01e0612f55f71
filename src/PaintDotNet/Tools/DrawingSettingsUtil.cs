/*
 * Compares and hashes collections of drawing settings as unordered sets of key/value pairs: both
 * operations sort entries by key first, so the same pairs in different orders compare equal and
 * hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools
{
    internal sealed class DrawingSettingEqualityComparer
        : IEqualityComparer<KeyValuePair<string, object?>>
    {
        public static readonly IEqualityComparer<KeyValuePair<string, object?>> Instance = new DrawingSettingEqualityComparer();

        public bool Equals(KeyValuePair<string, object?> x, KeyValuePair<string, object?> y)
        {
            // The static object.Equals treats two null values as a match; otherwise the value's
            // own Equals decides.
            return string.Equals(x.Key, y.Key, StringComparison.Ordinal) && Equals(x.Value, y.Value);
        }

        public int GetHashCode(KeyValuePair<string, object?> obj)
        {
            return HashCodeUtil.CombineHashCodes(
                obj.Key == null ? 0 : StringComparer.Ordinal.GetHashCode(obj.Key),
                obj.Value?.GetHashCode() ?? 0);
        }
    }

    internal static class DrawingSettingsUtil
    {
        public static bool AreDrawingSettingsEqual(
            IEnumerable<KeyValuePair<string, object?>> settings1,
            IEnumerable<KeyValuePair<string, object?>> settings2)
        {
            if (ReferenceEquals(settings1, settings2))
            {
                return true;
            }
            else if (settings1 == null || settings2 == null)
            {
                return false;
            }
            else
            {
                // The sort is stable, so pairs sharing a key keep their input order, and duplicate
                // keys listed in different orders make the sequences differ.
                var orderedSettings1 =
                    from s in settings1
                    orderby s.Key
                    select s;

                var orderedSettings2 =
                    from s in settings2
                    orderby s.Key
                    select s;

                // A differing count, such as one extra setting, also makes this false.
                return orderedSettings1.SequenceEqual(orderedSettings2, DrawingSettingEqualityComparer.Instance);
            }
        }

        public static int GetHashCode(IEnumerable<KeyValuePair<string, object?>> settings)
        {
            int hc = 0;

            // Unlike the equality check, a null collection throws ArgumentNullException here.
            var orderedSettings =
                from s in settings
                orderby s.Key
                select s;

            foreach (var setting in orderedSettings)
            {
                // Hashes each key and value as the comparer does, so equal settings get equal
                // codes; an empty collection yields 0.
                hc = HashCodeUtil.CombineHashCodes(
                    hc,
                    setting.Key?.GetHashCode(StringComparison.Ordinal) ?? 0,
                    (setting.Value?.GetHashCode() ?? 0));
            }

            return hc;
        }
    }
}
