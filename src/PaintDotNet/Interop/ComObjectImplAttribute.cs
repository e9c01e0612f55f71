using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

#nullable enable

/// <summary>
/// Annotation for managed types inheriting from an automatically-generated native type to assist with
/// implementations of COM interface methods.
/// </summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal class ComObjectImplAttribute(Type nativeInterfaceType) : Attribute
{
    /// <summary>
    /// For the generic form, this is typeof(T).
    /// </summary>
    public Type NativeInterfaceType { get; } = nativeInterfaceType;
    /// <summary>
    /// This defaults to false. Setting it to true indicates that the annotated struct supplies its
    /// own IUnknown methods.
    /// </summary>
    public bool CustomIUnknownImpl { get; set; } = false;
}

/// <summary>
/// <inheritdoc cref="ComObjectImplAttribute(Type)"/>
/// </summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed class ComObjectImplAttribute<T> : ComObjectImplAttribute
    where T : IUnknown.Interface
{
    /// <summary>
    /// The generic form constrains T to COM interface types at compile time.
    /// </summary>
    public ComObjectImplAttribute() : base(typeof(T))
    {
    }
}
