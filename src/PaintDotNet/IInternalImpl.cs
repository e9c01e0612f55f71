/*
 * Marker interface whose only member is hidden from editors and coverage. Because that member is
 * marked obsolete as an error, referencing it does not compile.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet
{
    public interface IInternalImpl
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [ExcludeFromCodeCoverage]
        [Obsolete("This interface may only be implemented internally.", true)]
        internal void InternalImplementationOnly() { }
    }
}
