using PaintDotNet.Interop;
using System.Runtime.Serialization;

namespace PaintDotNet.Dxgi;

/// <summary>
/// The serialization constructor that the serializable DXGI exceptions (ModeChangedException) chain
/// to; the error code comes back as the HResult, so Error reads it as before.
/// </summary>
internal abstract partial class DxgiException
{
#pragma warning disable SYSLIB0051 // the exceptions are still marked serializable
    private protected DxgiException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051
}
