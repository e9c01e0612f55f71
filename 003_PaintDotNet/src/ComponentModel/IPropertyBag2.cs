using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Forwards property bag reads and writes to the wrapped reference, checking disposal on every
/// call.
/// </summary>
public interface IPropertyBag2
    : IInternalImpl
{
    int Count { get; }

    string? GetName(int index);

    object? GetValue(string name);

    void Set(string name, object? value);
}
