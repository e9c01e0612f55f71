/*
 * Wraps Direct2D1Error.CyclicGraph in a catchable exception type. All four public constructors
 * hand that fixed error value to Direct2D1Exception, differing only in message and inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class CyclicGraphException
    : Direct2D1Exception
{
    public CyclicGraphException()
        : base(Direct2D1Error.CyclicGraph)
    {
    }

    public CyclicGraphException(string message)
        : base(Direct2D1Error.CyclicGraph, message)
    {
    }

    public CyclicGraphException(Exception innerException)
        : base(Direct2D1Error.CyclicGraph, innerException)
    {
    }

    public CyclicGraphException(string message, Exception innerException)
        : base(Direct2D1Error.CyclicGraph, message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds a serialized instance through the base and names no error value itself.
    /// </summary>
    protected CyclicGraphException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
