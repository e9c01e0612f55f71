/*
 * An abstract base for the success cases of Result<T>. Its internal constructor keeps subclasses
 * inside this assembly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Functional
{
    [Serializable]
    internal abstract class ResultValue<T>
        : Result<T>
    {
        internal ResultValue()
        {
        }
    }
}
