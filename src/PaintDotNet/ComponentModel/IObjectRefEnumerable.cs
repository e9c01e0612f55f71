/*
 * An object reference that enumerates other object references; its typed GetEnumerator gives
 * IObjectRef items over IEnumerable's untyped ones.
 */
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IObjectRefEnumerableProxy.cs.
public interface IObjectRefEnumerable
    : IEnumerable, IInternalImpl, IObjectRef
{
    IEnumerator<IObjectRef> GetEnumerator();
}
