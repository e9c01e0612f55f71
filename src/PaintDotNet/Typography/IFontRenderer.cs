/*
 * Font renderer for one font under one settings object, created by a driver and
 * thread-affinitized; it exposes font metrics as doubles and can measure text and draw it.
 */
using System;
using System.Windows;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Typography
{
    public interface IFontRenderer
        : IThreadAffinitizedResource
    {
        ITypographyDriver Driver { get; }

        IFontRendererSettings RenderSettings { get; }

        Font Font { get; }

        bool IsValid { get; }

        double Height { get; }
        double Ascent { get; }
        double Descent { get; }
        double InternalLeading { get; }
        double ExternalLeading { get; }

        bool IsSymbolFont { get; }
        bool IsTrueType { get; }

        TextSize MeasureText(string text);
        /// <summary>
        /// The offset is given as a floating-point Point, while the clip rectangle uses integer
        /// coordinates.
        /// </summary>
        void DrawTextBase(ITextRenderTarget target, string text, Point offset, Int32Rect clipRect);
        bool IsNativeRenderTargetType(Type renderTargetInterfaceType);
    }
}
