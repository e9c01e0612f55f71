using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// The numeric representation and transparency support of any pixel format info: these belong to
/// <see cref="IPixelFormatInfo2"/>, so an info that is one answers directly, and any other is asked
/// for that interface (a native info reaches it through its own QueryInterface); an info that has
/// neither answers from the pixel type of its format.
/// </summary>
internal static class PixelFormatInfoExtensions
{
    extension(IPixelFormatInfo info)
    {
        public PixelFormatNumericRepresentation NumericRepresentation
        {
            get
            {
                if (info is IPixelFormatInfo2 info2)
                {
                    return info2.NumericRepresentation;
                }

                using RefHandle<IPixelFormatInfo2> info2Ref = info.TryCastOrCreateRef<IPixelFormatInfo2>();
                return info2Ref.HasRef
                    ? info2Ref.Ref.NumericRepresentation
                    : GetPixelInfo(info).NumericRepresentation;
            }
        }

        public bool SupportsTransparency
        {
            get
            {
                if (info is IPixelFormatInfo2 info2)
                {
                    return info2.SupportsTransparency;
                }

                using RefHandle<IPixelFormatInfo2> info2Ref = info.TryCastOrCreateRef<IPixelFormatInfo2>();
                return info2Ref.HasRef
                    ? info2Ref.Ref.SupportsTransparency
                    : GetPixelInfo(info).SupportsTransparency;
            }
        }
    }

    private static IPixelInfo GetPixelInfo(IPixelFormatInfo info)
    {
        PixelFormat pixelFormat = info.PixelFormat;
        return (IPixelInfo)Activator.CreateInstance(PixelFormats.GetPixelFormatColorType(in pixelFormat))!;
    }
}
