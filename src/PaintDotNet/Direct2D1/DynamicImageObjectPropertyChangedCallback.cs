/*
 * Callback shapes for object property changes on a DynamicImage.Impl, either untyped or
 * constrained to a reference type.
 */
namespace PaintDotNet.Direct2D1
{
    internal delegate void DynamicImageObjectPropertyChangedCallback(DynamicImage.Impl self, object oldValue, object newValue);

    internal delegate void DynamicImageObjectPropertyChangedCallback<T>(DynamicImage.Impl self, T oldValue, T newValue)
        where T : class;
}
