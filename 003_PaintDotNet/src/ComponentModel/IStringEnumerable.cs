using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Forwards string enumeration to the wrapped reference, refusing use after disposal.
/// </summary>
public interface IStringEnumerable
    : IEnumerable, IInternalImpl
{
    IEnumerator<string> GetEnumerator();
}
