/*
 * Device feature flags; Doubles and D3D10XHardwareOptions each own one bit, so they combine with
 * OR.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    internal enum DeviceFeatureMask
    {
        None = 0x00000000,
        Doubles = 0x00000001,
        D3D10XHardwareOptions = 0x00000002,
    }
}
