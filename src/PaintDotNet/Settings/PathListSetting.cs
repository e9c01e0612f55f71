/*
 * A setting holding an ordered list of path strings, read and written through
 * PathListSettingConverter. Callers can get the list with environment variables expanded per
 * entry, comparisons treat entries case-insensitively but order-sensitively, and any blank entry
 * makes a value invalid.
 */
using PaintDotNet.Settings.Converters;
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Settings
{
    internal sealed class PathListSetting
        : Setting<ImmutableArray<string>>
    {
        public PathListSetting(string path, SettingScope scope, ImmutableArray<string> defaultValue)
            : base(path, scope, defaultValue, PathListSettingConverter.Instance)
        {
        }

        protected override Setting OnClone() => new PathListSetting(Path, Scope, DefaultValue);

        [SuppressMessage("Style", "IDE0305:Simplify collection initialization", Justification = "ImmutableArray covers for .ToImmutableArray, which doesn't exist elsewhere in our codebase")]
        public ImmutableArray<string> GetExpandedValue()
        {
            // Builds a new array with the same length and order as Value; the stored value is
            // untouched, so each call expands again from the raw strings.
            var builder = ImmutableArray.CreateBuilder<string>();

            foreach (string item in this.Value)
            {
                string? expandedItem;

                try
                {
                    expandedItem = Environment.ExpandEnvironmentVariables(item);
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }

                    // A non-critical failure keeps the raw entry, so one bad entry doesn't lose
                    // the rest; critical exceptions were rethrown just above.
                    expandedItem = item;
                }

                builder.Add(expandedItem);
            }

            return builder.ToImmutable();
        }

        protected override bool AreValuesEqualT(ImmutableArray<string> value1, ImmutableArray<string> value2)
        {
            // Lists match only with equal length and pairwise ordinal case-insensitive entries:
            // ["C:\A"] equals ["c:\a"], but ["a","b"] does not equal ["b","a"].
            if (value1.Length != value2.Length)
            {
                return false;
            }

            for (int i = 0; i < value1.Length; ++i)
            {
                if (!string.Equals(value1[i], value2[i], StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        protected override bool OnValidateValueT(ImmutableArray<string> potentialValue)
        {
            foreach (string item in potentialValue)
            {
                // Entries cannot be whitespace; IgnoreEmptyEntries ensures that can't happen on the normal read path,
                // but we still want to perform a sanity check.

                if (string.IsNullOrWhiteSpace(item))
                {
                    return false;
                }
            }

            // An empty list has no entries to fail, so it is valid.
            return true;
        }
    }
}
