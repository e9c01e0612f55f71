using PaintDotNet.ComponentModel;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

public static partial class ImagingFactory
{
    /// <summary>
    /// The infos of the installed decoders; each one the enumeration yields belongs to the caller.
    /// </summary>
    internal static IEnumerable<IImagingComponentInfo> GetDecoderInfos()
    {
        return Instance.CreateComponentEnumerator(ImagingComponentType.Decoder);
    }
}

internal static class ImagingComponentEnumerationExtensions
{
    /// <summary>
    /// The installed components of one kind (decoders for <see cref="IBitmapDecoderInfo"/>, encoders
    /// for <see cref="IBitmapEncoderInfo"/>, else every kind that is a <typeparamref name="TInfo"/>).
    /// Each component yielded belongs to the caller (the others are disposed here).
    /// </summary>
    public static IEnumerable<TInfo> EnumerateComponentInstances<TInfo>(this IImagingFactory factory)
        where TInfo : class, IImagingComponentInfo
    {
        ImagingComponentType componentTypes =
            typeof(TInfo) == typeof(IBitmapDecoderInfo) ? ImagingComponentType.Decoder
            : typeof(TInfo) == typeof(IBitmapEncoderInfo) ? ImagingComponentType.Encoder
            : ImagingComponentType.AllComponents;

        foreach (IImagingComponentInfo componentInfo in factory.CreateComponentEnumerator(componentTypes))
        {
            if (componentInfo is TInfo info)
            {
                yield return info;
            }
            else
            {
                componentInfo.Dispose();
            }
        }
    }

    /// <summary>
    /// The component as the info interface of its kind, in a handle that takes over the caller's
    /// reference (disposing the handle releases it); throws InvalidCastException when it is not one.
    /// </summary>
    public static RefHandle<TInfo> Cast<TInfo>(this IImagingComponentInfo componentInfo)
        where TInfo : class, IImagingComponentInfo
    {
        return new RefHandle<TInfo>((TInfo)componentInfo, ownsRef: true);
    }
}
