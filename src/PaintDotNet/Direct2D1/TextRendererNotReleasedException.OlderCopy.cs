/*
 * Exception type for Direct2D1Error.TextRendererNotReleased. All public constructors pass that
 * fixed value to Direct2D1Exception, so the case can be caught by type rather than by inspecting
 * the error.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class TextRendererNotReleasedException
    : Direct2D1Exception
{
    public TextRendererNotReleasedException()
        : base(Direct2D1Error.TextRendererNotReleased)
    {
    }

    public TextRendererNotReleasedException(string message)
        : base(Direct2D1Error.TextRendererNotReleased, message)
    {
    }

    public TextRendererNotReleasedException(Exception innerException)
        : base(Direct2D1Error.TextRendererNotReleased, innerException)
    {
    }

    public TextRendererNotReleasedException(string message, Exception innerException)
        : base(Direct2D1Error.TextRendererNotReleased, message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds a serialized instance through the base; no error value is named here.
    /// </summary>
    protected TextRendererNotReleasedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
