using System;

namespace PointerToolkit;

// Marker attributes of the pointer wrappers' source: they describe each conversion (which group of
// pointer types it takes, how it is ranked, how it would be refactored, how wide the span of
// pointer levels is) and each wrapper's layout. They carry no behaviour; tools read them.

/// <summary>
/// An arithmetic operator that wraps around instead of checking for overflow.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
public sealed class SilentArithmeticAttribute : Attribute
{
}

public static class Alignment
{
    /// <summary>
    /// Aligned to its size, at most 32 bytes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct, Inherited = false)]
    public sealed class SizeOrMax32Attribute : Attribute
    {
    }
}

public static class Padding
{
    /// <summary>
    /// As wide as a pointer defined outside the wrapper (the wrapped T*).
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Parameter, Inherited = false)]
    public sealed class PtrExternAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Parameter, Inherited = false)]
    public sealed class PtrPtrAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Parameter, Inherited = false)]
    public sealed class IntPtrAttribute : Attribute
    {
    }
}

public static class Pseudonym
{
    /// <summary>
    /// The type parameter stands for the pointed-to type.
    /// </summary>
    [AttributeUsage(AttributeTargets.GenericParameter, Inherited = false)]
    public sealed class TAttribute : Attribute
    {
    }
}

public static class Constraint
{
    [AttributeUsage(AttributeTargets.GenericParameter, Inherited = false)]
    public sealed class IsUnmanagedAttribute : Attribute
    {
    }
}

public static class Group
{
    /// <summary>
    /// The parameter is a typed pointer (T*, T**, T***).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class PAttribute : Attribute
    {
    }

    /// <summary>
    /// The parameter is an untyped pointer (void*, void**, void***).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class VoidPAttribute : Attribute
    {
    }
}

/// <summary>
/// The rank of a conversion among its overloads, A first.
/// </summary>
public static class Priority
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class AAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class BAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class DAttribute : Attribute
    {
    }
}

/// <summary>
/// How the parameter is turned into the result: reinterpreted by reference, copied by value,
/// reinterpreted in place, or with the reference dissolved into a value.
/// </summary>
public static class Refactor
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = false)]
    public sealed class ByRefAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = false)]
    public sealed class ByValueAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = false)]
    public sealed class InPlaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = false)]
    public sealed class DissolveRefAttribute : Attribute
    {
    }
}

/// <summary>
/// The number of pointer levels the parameter spans: A for a wrapper, xA for one level of
/// indirection (T*), xxA for two, xxxA for three.
/// </summary>
public static class Span
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class AAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class xAAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class xxAAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class xxxAAttribute : Attribute
    {
    }
}

/// <summary>
/// An operator whose other operand is of the type <see cref="Of"/> (the offset added to or
/// compared with the pointer).
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
public sealed class ComparableToAttribute : Attribute
{
    public Type? Of { get; set; }
}
