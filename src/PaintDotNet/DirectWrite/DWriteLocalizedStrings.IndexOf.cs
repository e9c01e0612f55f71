namespace PaintDotNet.DirectWrite;

internal partial class DWriteLocalizedStrings
{
    /// <summary>
    /// The index of the entry for localeName ("en-us", ...), or -1 when there is none. Locale names
    /// compare without regard to case, as DirectWrite's own lookup does.
    /// </summary>
    public int IndexOfLocaleName(string localeName)
    {
        ArgumentNullException.ThrowIfNull(localeName);

        int count = this.Count;
        for (int i = 0; i < count; ++i)
        {
            if (string.Equals(GetLocaleName(i), localeName, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return -1;
    }
}
