using System;

namespace PaintDotNet
{
    /// <summary>
    /// Marks a class as the program's own implementation of the internal-only interface
    /// <typeparamref name="TInterface"/>, and answers <see cref="IInternalImpl"/>'s marker member for
    /// it, so the class needs no explicit stub of its own.
    /// </summary>
    public interface IInternalImpl<TInterface>
        : IInternalImpl
    {
        [Obsolete("This interface may only be implemented internally.", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
