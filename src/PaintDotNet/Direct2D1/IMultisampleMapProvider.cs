/*
 * Provides sample maps for multisampling, each addressed by an index within a map count. It gives
 * the sub-pixel offset for each index, creates a map from a scene-position image, and updates an
 * existing map.
 */
using System;
using System.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal interface IMultisampleMapProvider
    {
        Guid UniqueID { get; }

        Vector2Float GetSampleMapSubPixelOffset(int sampleMapIndex, int sampleMapCount);
        IDeviceImage CreateSampleMap(IDeviceContext deviceContext, int sampleMapIndex, int sampleMapCount, IDeviceImage scenePosition);
        void UpdateSampleMap(IDeviceContext deviceContext, IDeviceImage sampleMap, int sampleMapIndex, int sampleMapCount);
    }
}
