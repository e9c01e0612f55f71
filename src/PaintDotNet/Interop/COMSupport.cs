/*
 * Gives PROPVARIANT and VARIANT an initialise-on-construct and clear-on-Dispose lifetime. Each
 * wrapper is a mutable struct, so it must be disposed exactly once and not after copying. The
 * attributes tie a struct that acts as a COM callable wrapper to the native interface it exposes
 * and the managed class it forwards to; the generic form derives both types from its type
 * arguments.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop
{
    internal struct CComPropVariant : IDisposable
    {
        public TerraFX.Interop.Windows.PROPVARIANT value;

        public unsafe CComPropVariant()
        {
            // Taking the address of a field through a struct's this needs fixed, because the
            // struct may live in movable memory.
            fixed(TerraFX.Interop.Windows.PROPVARIANT* pValue = &value)
            {
                TerraFX.Interop.Windows.Windows.PropVariantInit(pValue);
            }
        }

        public unsafe void Dispose()
        {
            fixed (TerraFX.Interop.Windows.PROPVARIANT* pValue = &value)
            {
                // PropVariantClear frees whatever the variant owns and resets it to empty.
                // Clearing a variant that was only initialised is harmless.
                TerraFX.Interop.Windows.Windows.PropVariantClear(pValue);
            }
        }
    }

    internal struct CComVariant : IDisposable
    {
        public TerraFX.Interop.Windows.VARIANT value;

        public unsafe CComVariant()
        {
            fixed(TerraFX.Interop.Windows.VARIANT* pValue = &value)
            {
                TerraFX.Interop.Windows.Windows.VariantInit(pValue);
            }
        }

        public unsafe void Dispose()
        {
            // VariantClear releases the variant's owned contents, such as strings or interface
            // references, and sets its type to empty.
            fixed (TerraFX.Interop.Windows.VARIANT* pValue = &value)
            {
                TerraFX.Interop.Windows.Windows.VariantClear(pValue);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal class ComCallableWrapperImplAttribute : Attribute
    {
        public Type NativeInterfaceType { get; }
        public Type ManagedType { get; }

        public ComCallableWrapperImplAttribute(Type nativeInterfaceType, Type managedType)
        {
            NativeInterfaceType = nativeInterfaceType;
            ManagedType = managedType;
        }
    }

    /// <summary>
    /// The constraints limit TINative to TerraFX COM interface structs and TManaged to reference
    /// types, and the base constructor receives both as Type objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal class ComCallableWrapperImplAttribute<TINative, TManaged> : ComCallableWrapperImplAttribute
        where TINative : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        where TManaged : class
    {
        public ComCallableWrapperImplAttribute()
            : base(typeof(TINative), typeof(TManaged))
        {
        }
    }
}
