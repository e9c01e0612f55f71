/*
 * Contract for a disposable reference that reports whether it is disposed and can try to create
 * another reference for a requested interface type, with a bool? result and a non-null new
 * reference when it is true. The internal abstract member means only code that can see internal
 * members can implement it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel
{
    public interface IObjectRef : IDisposable, IIsDisposed
    {
        bool? TryCreateRef(Type interfaceType, [NotNullWhen(true)] out IObjectRef? newObjectRef);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [ExcludeFromCodeCoverage]
        [Obsolete("This method may only be implemented internally.", true)]
        internal void InternalImplementationOnly();
    }
}
