using System.Runtime.Serialization;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The serialization constructor that the serializable typed exceptions (the Direct2D and
    /// imaging errors) chain to; the HResult, and so Error, comes back with the rest of the state.
    /// </summary>
    public abstract partial class InteropException
    {
#pragma warning disable SYSLIB0051 // the exceptions are still marked serializable
        private protected InteropException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
#pragma warning restore SYSLIB0051
    }
}
