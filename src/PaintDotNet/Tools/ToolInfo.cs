/*
 * Describes one tool: its display name, help text, image resource names, hot key, skip-if-active
 * flag and the Type used to create it, all set only in the constructor. Images are looked up from
 * their resource names each time the properties are read. Equality compares name, help text, hot
 * key, flag and type but not the image names, while the hash uses only the display name.
 * GetShortcutChord turns a tool's position among tools sharing its hot key into a repeated-key
 * label.
 */
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace PaintDotNet.Tools;

internal sealed class ToolInfo
    : IEquatable<ToolInfo>
{
    private string displayName;
    private string helpText;
    private string imageResName;
    private string? largeImageResName;
    private bool skipIfActiveOnHotKey;
    private char hotKey;

    // for CreateToolInstanceDelegate
    private Type toolType;

    public string DisplayName => this.displayName;
    public string HelpText => this.helpText;

    /// <summary>
    /// Resolved on every read, not cached; LargeImage does the same but returns null when no large
    /// image name was given.
    /// </summary>
    public ImageResource Image => UIImageResource.Get(this.imageResName).ImageResource;

    public UIImageResource? LargeImage
    {
        get
        {
            if (this.largeImageResName is not null)
            {
                return UIImageResource.Get(this.largeImageResName);
            }
            else
            {
                return null;
            }
        }
    }

    public bool SkipIfActiveOnHotKey => this.skipIfActiveOnHotKey;
    public char HotKey => this.hotKey;
    public Type ToolType => this.toolType;

    public ToolInfo(
        string displayName,
        string helpText,
        string imageResName,
        string? largeImageResName,
        char hotKey,
        bool skipIfActiveOnHotKey,
        Type toolType)
    {
        this.displayName = displayName;
        this.helpText = helpText;
        this.imageResName = imageResName;
        this.largeImageResName = largeImageResName;
        this.hotKey = hotKey;
        this.skipIfActiveOnHotKey = skipIfActiveOnHotKey;
        this.toolType = toolType;
    }

    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public bool Equals(ToolInfo? other)
    {
        if (other is null)
        {
            return false;
        }

        return
            this.displayName == other.displayName &&
            this.helpText == other.helpText &&
            this.hotKey == other.hotKey &&
            this.skipIfActiveOnHotKey == other.skipIfActiveOnHotKey &&
            this.toolType == other.toolType;
    }

    public override int GetHashCode()
    {
        // Only the display name is hashed; Equals also requires equal display names, so equal
        // instances always get equal hashes.
        return this.displayName.GetHashCode(StringComparison.Ordinal);
    }

    public static string GetShortcutChord(IReadOnlyList<ToolInfo> allToolInfos, ToolInfo toolInfo)
    {
        // Counts entries with the same hot key up to and including this tool, matched by
        // reference; if the tool is not in the list, every match is counted. Example: hot keys
        // 'b', 's', 'b' give the second 'b' tool a count of 2, so the result is "B, B".
        int count = 0;

        for (int i = 0; i < allToolInfos.Count; i++)
        {
            if (allToolInfos[i].HotKey == toolInfo.HotKey)
            {
                ++count;
            }

            if (ReferenceEquals(allToolInfos[i], toolInfo))
            {
                break;
            }
        }

        StringBuilder result = new StringBuilder();
        string hotKeyString = char.ToUpperInvariant(toolInfo.HotKey).ToString();

        for (int i = 0; i < count; ++i)
        {
            if (i >= 1)
            {
                result.Append(", ");
            }

            result.Append(hotKeyString);
        }

        return result.ToString();
    }
}
