using System;

namespace PaintDotNet.PropertySystem.Utility;

/// <summary>
/// String comparers for the property system's identifiers.
/// </summary>
internal static class PSStringComparer
{
    /// <summary>
    /// Compares strings that hold GUIDs by the GUID they hold, so braces, hyphens and letter case
    /// do not matter; strings that are not GUIDs compare ordinally without regard to case, and
    /// sort after GUIDs. Null sorts first.
    /// </summary>
    public static StringComparer GuidStyle { get; } = new GuidStyleComparer();

    private sealed class GuidStyleComparer
        : StringComparer
    {
        public override int Compare(string? x, string? y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            bool xIsGuid = Guid.TryParse(x, out Guid xGuid);
            bool yIsGuid = Guid.TryParse(y, out Guid yGuid);
            if (xIsGuid && yIsGuid)
            {
                return xGuid.CompareTo(yGuid);
            }

            if (xIsGuid != yIsGuid)
            {
                return xIsGuid ? -1 : 1;
            }

            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(string? x, string? y)
        {
            return Compare(x, y) == 0;
        }

        public override int GetHashCode(string obj)
        {
            ArgumentNullException.ThrowIfNull(obj);
            return Guid.TryParse(obj, out Guid guid)
                ? guid.GetHashCode()
                : StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }
    }
}
