using System;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Marks a method whose result is disposable and must be used (and disposed) by the caller, such
/// as AcquireSelfHandle's handle; it carries no behaviour of its own.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
internal sealed class IsDisposableAndMustBeUsedAttribute
    : Attribute
{
}
