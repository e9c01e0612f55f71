/*
 * Expands a device feature mask into the individual features whose flags are set, yielding them
 * lazily in a fixed order.
 */
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceFeatureMaskExtensions
    {
        public static IEnumerable<DeviceFeature> EnumerateDeviceFeatures(this DeviceFeatureMask featureMask)
        {
            // HasFlag needs every bit of the tested flag present in the mask; any other mask bits
            // are ignored.
            if (featureMask.HasFlag(DeviceFeatureMask.Doubles))
            {
                yield return DeviceFeature.Doubles;
            }

            if (featureMask.HasFlag(DeviceFeatureMask.D3D10XHardwareOptions))
            {
                yield return DeviceFeature.D3D10XHardwareOptions;
            }
        }
    }
}
