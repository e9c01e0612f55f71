/*
 * Flags that choose whether an adapter premultiplies on creation, unpremultiplies on disposal,
 * does both (0x3), or does neither.
 */
using System;

namespace PaintDotNet.Imaging
{
    [Flags]
    public enum PremultipliedAdapterOptions
    {
        None = 0x0,

        PremultiplyOnCreate = 0x1,

        UnPremultiplyOnDispose = 0x2,
    }
}
