/*
 * Descriptive contracts for dynamic effects: each input has an index and a name, and an effect
 * adds a display name, author, category and description.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1
{
    public interface IDynamicImageInputInfo
    {
        int Index { get; }

        string Name { get; }
    }

    public interface IDynamicEffect
        : IDynamicImage
    {
        string DisplayName { get; }

        string Author { get; }

        string Category { get; }

        string Description { get; }
    }
}
