using System;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Guards an IFontFace6 with the same check-then-forward rule. The members below are the
/// IFontFace ones, reached through a cast.
/// </summary>
public interface IFontFace6
    : IFontFace, IInternalImpl
{
}
