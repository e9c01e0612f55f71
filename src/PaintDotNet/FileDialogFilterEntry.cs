using PaintDotNet.Collections;

namespace PaintDotNet;

/// <summary>
/// Represents a filter entry for a file dialog filter.
/// </summary>
/// <remarks>
/// This matches how Windows presents file dialog filters, see https://msdn.microsoft.com/en-us/library/windows/desktop/bb776913.aspx
/// </remarks>
public sealed class FileDialogFilterEntry
{
    // Constructed like:
    // [Description] ([Extensions[0]]; [Extensions[1]]...)|[Extensions[0]]; [Extensions[1]]...

    public string Description { get; }

    /// <summary>
    /// Gets a list of extensions, including the preceding period '.' that extensions have. For example: ".txt", ".cs", etc.
    /// </summary>
    public IReadOnlyList<string> Extensions { get; }

    public object? Tag { get; }

    public FileDialogFilterEntry(string description, IEnumerable<string> extensions, object? tag = null)
    {
        Validate.Begin()
            .IsNotNullOrWhiteSpace(description)
            .IsNotNull(extensions)
            .Check();

        // A pipe would split the entry, because ToString uses '|' to separate the description from
        // the pattern list.
        if (description.Contains('|', StringComparison.Ordinal))
        {
            throw new ArgumentException("the description cannot have a pipe character '|' in it");
        }

        var immutableExtensions = extensions.AsOrToImmutableArray();

        // Each extension becomes a "*ext" pattern, so an empty list or an empty entry would
        // produce no pattern or a bare "*".
        if (immutableExtensions.Count == 0 ||
            immutableExtensions.Any(e => string.IsNullOrWhiteSpace(e)) ||
            immutableExtensions.Any(e => e.Contains('|', StringComparison.Ordinal)))
        {
            throw new ArgumentException("cannot have empty list of extensions, or empty/null extensions, or use the pipe character");
        }

        Description = description;
        Extensions = immutableExtensions;
        Tag = tag;
    }

    public override string ToString()
    {
        // For ".png" and ".jpg" the visible part is "*.png; *.jpg" and the pattern part is
        // "*.png;*.jpg", giving "Images (*.png; *.jpg)|*.png;*.jpg".
        string part1 = Extensions.Select(ext => "*" + ext).Join("; ");
        string part2 = Extensions.Select(ext => "*" + ext)
             .Join(';');

        return $"{Description} ({part1})|{part2}";
    }
}
