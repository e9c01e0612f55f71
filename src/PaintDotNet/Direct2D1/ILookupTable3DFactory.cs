/*
 * Builds a 3D lookup table of the given extents and precision from a byte buffer whose rows and
 * planes lie rowStride and planeStride bytes apart.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

public interface ILookupTable3DFactory
    : IObjectRef,
      IInternalImpl
{
    ILookupTable3D CreateLookupTable3D(
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        ExtentPtr<byte> data,
        uint rowStride,
        uint planeStride);
}
