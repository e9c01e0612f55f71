using System;
using System.Collections.Concurrent;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Declares the native interface that defines this managed interface (along with its IID value).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal class NativeInterfaceAttribute : Attribute
    {
        /// <summary>
        /// The <see cref="Type"/> of the native interface.
        /// </summary>
        public Type NativeInterface
        {
            get;
            private set;
        }

        /// <summary>
        /// Read from the native type on every access; NativeInterfaceUtil caches it.
        /// </summary>
        public Guid IID => NativeInterface.GUID;

        /// <summary>
        /// Constructs an instance of the <see cref="NativeInterfaceAttribute"/> class.
        /// </summary>
        /// <param name="nativeInterface">A <see cref="Type"/> of <see cref="IUnknown"/>.</param>
        public NativeInterfaceAttribute(Type nativeInterface)
        {
            NativeInterface = nativeInterface;
        }
    }

    /// <summary>
    /// Declares the native interface that defines this managed interface (along with its IID value).
    /// </summary>
    internal class NativeInterfaceAttribute<TInterface>
        : NativeInterfaceAttribute
        where TInterface : unmanaged, IUnknown.Interface
    {
        /// <summary>
        /// The constraint limits the argument to native interface types at compile time.
        /// </summary>
        public NativeInterfaceAttribute()
            : base(typeof(TInterface))
        {
        }
    }
}
