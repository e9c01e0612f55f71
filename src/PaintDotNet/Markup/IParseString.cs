using System;

namespace PaintDotNet.Markup;

/// <summary>
/// A value that reads itself from its text form (the older generation's counterpart of
/// <see cref="IParsable{TSelf}"/>, called on a default instance).
/// </summary>
public interface IParseString<T>
{
    T Parse(string source, IFormatProvider? formatProvider);
}
