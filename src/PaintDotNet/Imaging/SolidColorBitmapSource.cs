/*
 * Entry points for creating solid color bitmap sources. The typed overload constructs Impl<TPixel>
 * directly. The format-based overloads bundle their arguments into a FactoryContext and let
 * PixelFormats.Invoke pick the TPixel that matches the runtime format; it then calls
 * FactoryDispatch, which forwards to Impl<TPixel>.Create. The two format-based overloads differ
 * only in whether a transform source and the metadata-only flag are supplied or set to null and
 * false.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class SolidColorBitmapSource
    {
        public static IBitmapSource<TPixel> Create<TPixel>(
            SizeInt32 size,
            TPixel color)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new Impl<TPixel>(size, color);
        }

        /// <summary>
        /// This must be a ref struct because it holds a ReadOnlySpan&lt;byte&gt;, which cannot be a
        /// field of an ordinary struct or class. It is passed by in, so it is never copied.
        /// </summary>
        private readonly ref struct FactoryContext
        {
            public FactoryContext(
                SizeInt32 Size,
                ReadOnlySpan<byte> Color,
                IBitmapSource? TransformSource,
                bool MetadataOnlyTransform)
            {
                this.Size = Size;
                this.Color = Color;
                this.TransformSource = TransformSource;
                this.MetadataOnlyTransform = MetadataOnlyTransform;
            }

            public SizeInt32 Size { get; }
            public ReadOnlySpan<byte> Color { get; }
            public IBitmapSource? TransformSource { get; }
            public bool MetadataOnlyTransform { get; }
        }

        private sealed class FactoryDispatch : IPixelFormatFunc<FactoryContext, IBitmapSource>
        {
            private FactoryDispatch()
            {
            }

            /// <summary>
            /// The dispatcher holds no state and its constructor is private, so this one instance
            /// serves every call.
            /// </summary>
            public static readonly FactoryDispatch Instance = new();

            IBitmapSource IPixelFormatFunc<FactoryContext, IBitmapSource>.Invoke<TPixel>(
                in FactoryContext context)
            {
                return Impl<TPixel>.Create(
                    context.Size,
                    context.Color,
                    context.TransformSource,
                    context.MetadataOnlyTransform);
            }
        }

        /// <summary>
        /// With no transform source, the context carries null and false.
        /// </summary>
        public static IBitmapSource Create(
            SizeInt32 size,
            in PixelFormat format,
            ReadOnlySpan<byte> color)
        {
            FactoryContext context = new FactoryContext(
                size,
                color,
                null,
                false);

            return PixelFormats.Invoke<FactoryContext, IBitmapSource>(
                FactoryDispatch.Instance,
                in format,
                in context);
        }

        /// <summary>
        /// The transform source and flag are forwarded unchanged to Impl&lt;TPixel&gt;.Create
        /// through the context.
        /// </summary>
        public static IBitmapSource Create(
            SizeInt32 size,
            in PixelFormat format,
            ReadOnlySpan<byte> color,
            IBitmapSource transformSource,
            bool metadataOnlyTransform)
        {
            FactoryContext context = new FactoryContext(
                size,
                color,
                transformSource,
                metadataOnlyTransform);

            return PixelFormats.Invoke<FactoryContext, IBitmapSource>(
                FactoryDispatch.Instance,
                in format,
                in context);
        }
    }
}
