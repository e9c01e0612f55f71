/*
 * Finds a tool Type whose type name matches toolName, ignoring case with an ordinal comparison,
 * returning the first match or null when none matches.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools;

internal static class ToolInfoExtensions
{
    public static Type? FindByName(
        this IEnumerable<ToolInfo> toolInfos,
        string toolName)
    {
        foreach (ToolInfo toolInfo in toolInfos)
        {
            if (string.Equals(toolInfo.ToolType.Name, toolName, StringComparison.OrdinalIgnoreCase))
            {
                return toolInfo.ToolType;
            }
        }

        return null;
    }
}
