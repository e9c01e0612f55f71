using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.DirectWrite;

// Members as forwarded by IFontFace6Proxy.cs.
public interface IFontFace6
    : IFontFace, IInternalImpl, IObjectRef
{
}
