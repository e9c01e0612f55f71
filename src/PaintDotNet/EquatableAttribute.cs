using System;

namespace PaintDotNet;

/// <summary>
/// Marks a type as one whose equality is by value (its fields) rather than by reference. The
/// Direct2D proxies carry it; no source generator here reads it, so it only records the intent
/// and the marked types keep the equality they declare themselves (for the proxies, that of the
/// object reference).
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
internal sealed class EquatableAttribute
    : Attribute
{
}
