/*
 * Abstract shader exposing an identifying Guid and its bytes as a read-only list.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1;

internal abstract class Shader
{
    public abstract Guid ID { get; }
    public abstract IReadOnlyList<byte> Buffer { get; }
}
