/*
 * A bag of named values as an object reference: Count and GetName go by position, while GetValue
 * and Set go by name.
 */
using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IPropertyBag2Proxy.cs.
public interface IPropertyBag2
    : IInternalImpl, IObjectRef
{
    int Count { get; }

    string? GetName(int index);

    object? GetValue(string name);

    void Set(string name, object? value);
}
