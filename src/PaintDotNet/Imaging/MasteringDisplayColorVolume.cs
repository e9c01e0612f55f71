/*
 * Holds a display's RGB primaries with its maximum and minimum luminance in nits.
 */
using System;

namespace PaintDotNet.Imaging;

internal readonly record struct MasteringDisplayColorVolume(
    RgbPrimariesXY Primaries,
    Single MaxLuminanceNits,
    Single MinLuminanceNits);
