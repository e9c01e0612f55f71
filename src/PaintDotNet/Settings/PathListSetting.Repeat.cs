/*
 * A setting that holds an ordered list of path strings, converted by PathListSettingConverter. A
 * list is rejected if any entry is null, empty or whitespace. Lists are compared position by
 * position, ignoring case, and can be read back with environment variables expanded.
 */
using PaintDotNet.Settings.Converters;
using System;
using System.Collections.Immutable;

namespace PaintDotNet.Settings;

internal sealed class PathListSetting
    : Setting<ImmutableArray<string>>
{
    public PathListSetting(
        string path,
        SettingScope scope,
        ImmutableArray<string> defaultValue)
        : base(
            path,
            scope,
            defaultValue,
            PathListSettingConverter.Instance)
    {
    }

    protected override Setting OnClone()
    {
        return new PathListSetting(Path, Scope, DefaultValue);
    }

    /// <summary>
    /// Returns a new array in the same order as Value, with one expanded string per stored entry;
    /// Value itself is not changed.
    /// </summary>
    public ImmutableArray<string> GetExpandedValue()
    {
        ImmutableArray<string>.Builder paths = ImmutableArray.CreateBuilder<string>();

        foreach (string unexpanded in Value)
        {
            string expanded;

            try
            {
                expanded = Environment.ExpandEnvironmentVariables(unexpanded);
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                // A non-critical failure keeps the entry as stored, so one bad entry neither
                // disappears nor stops the rest from expanding.
                expanded = unexpanded;
            }

            paths.Add(expanded);
        }
        
        return paths.ToImmutable();
    }
    
    protected override bool AreValuesEqualT(ImmutableArray<string> value1, ImmutableArray<string> value2)
    {
        if (value1.Length != value2.Length)
        {
            return false;
        }

        for (int i = 0; i < value1.Length; ++i)
        {
            // Order matters but case does not: ["C:\A"] equals ["c:\a"], while ["a", "b"] differs
            // from ["b", "a"].
            if (!string.Equals(value1[i], value2[i], StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        return true;
    }

    protected override bool OnValidateValueT(ImmutableArray<string> potentialValue)
    {
        // An empty array passes, because there is no entry to reject.
        foreach (string entry in potentialValue)
        {
            if (string.IsNullOrWhiteSpace(entry))
            {
                return false;
            }
        }

        return true;
    }
}
