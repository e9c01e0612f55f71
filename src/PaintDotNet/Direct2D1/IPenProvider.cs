/*
 * Describes a pen as a brush provider, a stroke width and a stroke style provider.
 */
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    internal interface IPenProvider
    {
        IResourceProvider<IDeviceBrush> Brush { get; }

        float StrokeWidth { get; }

        IResourceProvider<IStrokeStyle> StrokeStyle { get; }
    }
}
