/*
 * An object reference that enumerates strings; its typed GetEnumerator gives string items over
 * IEnumerable's untyped ones.
 */
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IStringEnumerableProxy.cs.
public interface IStringEnumerable
    : IEnumerable, IInternalImpl, IObjectRef
{
    IEnumerator<string> GetEnumerator();
}
