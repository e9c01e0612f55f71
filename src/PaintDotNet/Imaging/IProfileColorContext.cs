/*
 * Color context backed by raw color profile bytes.
 */
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

public interface IProfileColorContext
    : IColorContext
{
    IReadOnlyList<byte> GetProfileBytes();
}
