/*
 * Immutable description of one effect property: its name, its PropertyType and the display name
 * that appears next to it in the effect's XML.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;
using static PaintDotNet.Diagnostics.ValidationExtensions;

namespace PaintDotNet.Direct2D1
{
    public sealed class EffectPropertyDefinition
    {
        public string Name { get; }
        public PropertyType Type { get; }
        public string DisplayName { get; }

        internal EffectPropertyDefinition(string name, PropertyType type, string displayName)
        {
            // Both strings must contain non-whitespace text; the checks are chained and Check()
            // throws only after both have been evaluated.
            Validate.Begin()
                .IsNotNullOrWhiteSpace(name, nameof(name))
                .IsNotNullOrWhiteSpace(displayName, nameof(displayName))
                .Check();

            this.Name = name;
            this.Type = type;
            this.DisplayName = displayName;
        }
    }
}
