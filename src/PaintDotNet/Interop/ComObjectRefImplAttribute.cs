using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Provides extra generation properties for <see cref="IComObjectRef"/>
/// wrapper classes. It can be used to specify the interface to pass to
/// <see cref="RefTrackedObject(void*)"/> in the generated constructor,
/// and stop the generation of things like native object proxy properties.
/// </summary>
[AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false,
    Inherited = false)]
internal class ComObjectRefImplAttribute
    : Attribute
{
    /// <summary>
    /// The native interface type for the <see cref="IComObjectRef"/> wrapper.
    /// </summary>
    public Type NativeInterfaceType { get; }

    /// <summary>
    /// Indicates whether a proxies like <c>UnsafeObjectRef.GetUnknown()</c>
    /// should be generated. The defult is <see langword="true"/>.
    /// </summary>
    public bool GenerateNativeObjectProperty { get; set; }

    /// <summary>
    /// Constructs an instance that provides the interface type to pass to
    /// the <see cref="RefTrackedObject(void*)"/> constructor.
    /// </summary>
    /// <param name="nativeInterfaceType">
    /// The native interface type for the <see cref="IComObjectRef"/>
    /// wrapper.
    /// </param>
    public ComObjectRefImplAttribute(Type nativeInterfaceType)
    {
        // Names the interface the generated constructor passes to RefTrackedObject.
        NativeInterfaceType = nativeInterfaceType;
        // Generation of the native object property is on unless a class sets this to false.
        GenerateNativeObjectProperty = true;
    }
}

/// <inheritdoc cref="ComObjectRefImplAttribute"/>
/// <typeparam name="TINative">
/// The native interface type for the <see cref="IComObjectRef"/> wrapper.
/// </typeparam>
[AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false,
    Inherited = false)]
internal class ComObjectRefImplAttribute<TINative>
    : ComObjectRefImplAttribute
    where TINative : unmanaged, IUnknown.Interface
{
    /// <inheritdoc/>
    public ComObjectRefImplAttribute()
        : base(typeof(TINative))
    {
    }
}
