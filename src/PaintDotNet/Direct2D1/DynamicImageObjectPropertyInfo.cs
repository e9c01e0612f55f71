/*
 * Describes a property on a dynamic image whose value is a reference of type T. Its default is
 * always null. It adapts the caller's typed change callback into the untyped callback that
 * property storage invokes with object values.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DynamicImageObjectPropertyInfo<T>
        : DynamicImagePropertyInfo, IDynamicImageObjectPropertyInfo<T>
        where T : class
    {
        private readonly DynamicImageObjectPropertyChangedCallback propertyChangedCallbackObj;

        public DynamicImageObjectPropertyInfo(
            Type ownerType,
            string name,
            DynamicImagePropertyOptions options,
            DynamicImageObjectPropertyChangedCallback<T> propertyChangedCallback)
            : base(ownerType, name, DynamicImagePropertyType.Object, typeof(T), options)
        {
            PropertyChangedCallback = propertyChangedCallback;
            
            if (PropertyChangedCallback is not null)
            {
                // The adapter is built only when a callback was given, so otherwise the untyped
                // interface reports null and storage skips the call. The casts accept null old or
                // new values.
                propertyChangedCallbackObj = (self, oldValue, newValue) =>
                {
                    PropertyChangedCallback(self, (T)oldValue!, (T)newValue!);
                };
            }
        }

        public T? DefaultValue => default;
        object? IDynamicImageObjectPropertyInfo.DefaultValue => default;

        public DynamicImageObjectPropertyChangedCallback<T>? PropertyChangedCallback { get; }
        DynamicImageObjectPropertyChangedCallback? IDynamicImageObjectPropertyInfo.PropertyChangedCallback => propertyChangedCallbackObj;
    }
}
