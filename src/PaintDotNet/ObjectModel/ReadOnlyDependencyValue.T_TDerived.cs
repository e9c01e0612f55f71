using PaintDotNet.ComponentModel;
using System.Security;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class ReadOnlyDependencyValue<T, TDerived>
        : ReadOnlyDependencyValue<T>
        where TDerived : ReadOnlyDependencyValue<T, TDerived>, new()
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ReadOnlyDependencyValue{T, TDerived}"/> class.
        /// </summary>
        protected ReadOnlyDependencyValue()
        {
        }

        /// <summary>
        /// Freezable cloning creates the copy through this method. The new() constraint gives every
        /// derived type this override without writing its own.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new TDerived();
        }
    }
}
