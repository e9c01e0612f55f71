using System;

namespace PaintDotNet.Interop;

#nullable enable

/// <summary>
/// Annotation for managed types inheriting from an automatically-generated native type to assist with
/// implementations of COM interface methods. Identifies the names and types of additional initialization
/// parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed partial class ComObjectImplInitializeArgsAttribute : Attribute
{
    private bool[] argNullabilities = [];

    /// <summary>
    /// Any desired types of initialization parameters.
    /// </summary>
    public Type[] ArgTypes { get; set; } = [];

    /// <summary>
    /// Marks whether each argument at its given index is nullable (<see langword="true"/>) or not
    /// (<see langword="false"/>).
    /// </summary>
    /// <remarks>
    /// Must have the same number of values as <see cref="ArgTypes"/>. Otherwise all parameters are treated as
    /// non-nullable.
    /// </remarks>
    public bool[] ArgNullabilities
    {
        // If the lengths differ, the getter returns a fresh all-false array of ArgTypes.Length,
        // treating every argument as non-nullable. For example, 3 types with 2 flags give [false,
        // false, false].
        get => this.argNullabilities.Length != this.ArgTypes.Length ? new bool[this.ArgTypes.Length] : this.argNullabilities;
        // The stored array is kept as is, so a later change to ArgTypes can make a mismatched
        // array valid or a valid one invalid.
        set => this.argNullabilities = value;
    }

    /// <summary>
    /// Optional names to use for each initialization parameter.
    /// </summary>
    public string[] ArgNames { get; set; } = [];
}
