using PaintDotNet.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System;

namespace PaintDotNet.DirectWrite;

// Members as forwarded by IColorGlyphRunEnumeratorProxy.cs.
internal interface IColorGlyphRunEnumerator
    : IInternalImpl, IEnumerator<ColorGlyphRun>, IEnumerator, IObjectRef
{
}
