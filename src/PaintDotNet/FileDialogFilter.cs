/*
 * Builds the filter string for file dialogs. FileDialogFilterBuilder collects entries fluently,
 * and Build produces a FileDialogFilter that holds, in order: an optional leading all-types entry
 * merging every entry's extensions, the added entries in insertion order, and an optional trailing
 * ".*" wildcard entry. The filter's Text joins each entry's string form with '|'.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet;

public sealed class FileDialogFilter
{
    public IReadOnlyList<FileDialogFilterEntry> Entries { get; }
    public string Text { get; }

    internal FileDialogFilter(IEnumerable<FileDialogFilterEntry> entries)
    {
        // Kept as an immutable array, so the list cannot be modified afterwards.
        Entries = entries.AsOrToImmutableArray();
        Text = Entries.Select(e => e.ToString()).Join('|');
    }
}

public sealed class FileDialogFilterBuilder
{
    private string? allTypesDescription = null;
    private string? wildcardDescription = null;
    private readonly List<FileDialogFilterEntry> entries = new();

    public FileDialogFilterBuilder()
    {
    }

    // Sets the allTypesDescription - set to null for no filter
    public FileDialogFilterBuilder SetAllTypesDescription(string? allTypesDescription)
    {
        this.allTypesDescription = allTypesDescription;
        return this;
    }

    public FileDialogFilterBuilder SetWildcardDescription(string? wildcardDescription)
    {
        this.wildcardDescription = wildcardDescription;
        return this;
    }

    public FileDialogFilterBuilder AddEntry(
        string description,
        IEnumerable<string> extensions,
        object? tag = null)
    {
        AddEntry(new(description, extensions, tag));
        return this;
    }

    public FileDialogFilterBuilder AddEntry(FileDialogFilterEntry entry)
    {
        entries.Add(entry);
        return this;
    }

    public FileDialogFilterBuilder AddEntries(IEnumerable<FileDialogFilterEntry> entries)
    {
        Validate.IsNotNull(entries);

        foreach (FileDialogFilterEntry entry in entries)
        {
            AddEntry(entry);
        }

        return this;
    }

    /// <summary>
    /// Example: PNG (.png) and JPEG (.jpg, .jpeg) with both descriptions set yield an all-types
    /// entry (.png, .jpg, .jpeg), then PNG, JPEG and a wildcard (.*) entry.
    /// </summary>
    public FileDialogFilter Build()
    {
        List<FileDialogFilterEntry> entries = new(this.entries.Count + 1);

        // A null, empty or whitespace description leaves out the entry.
        if (!string.IsNullOrWhiteSpace(allTypesDescription))
        {
            var allTypesEntry = new FileDialogFilterEntry(
                description: allTypesDescription!,
                extensions: this.entries.Select(e => e.Extensions).SelectMany(),
                tag: null);

            entries.Add(allTypesEntry);
        }

        entries.AddRange(this.entries);

        // Same rule for the wildcard entry, which always comes last.
        if (!string.IsNullOrWhiteSpace(wildcardDescription))
        {
            var wildcardEntry = new FileDialogFilterEntry(
                wildcardDescription!,
                [".*"],
                null);

            entries.Add(wildcardEntry);
        }

        return new FileDialogFilter(entries);
    }
}
