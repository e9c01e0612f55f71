/*
 * Two read-only structs pair a DynamicImage.Impl with a typed property descriptor and forward
 * reads and writes to that Impl, keyed only by the descriptor's Name. ObjectPropertyAccessor
 * serves reference-type values through the object get/set calls, while ValuePropertyAccessor
 * serves unmanaged values through the value get/set calls.
 */
using System;
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    public abstract partial class DynamicImage
        : RefTrackedObject,
        IDynamicImage,
        IDeviceImage,
        IDirect2DResource,
        IObjectRef,
        IDisposable,
        IIsDisposed,
        IFactoryProperty,
        IInternalImpl,
        IComObjectRef,
        IComObject
    {
        public readonly unsafe partial struct ObjectPropertyAccessor<T>
            where T : class
        {
            /// <summary>
            /// Only the two references are stored, with no null check, so a null impl fails at the
            /// first get or set.
            /// </summary>
            internal ObjectPropertyAccessor(DynamicImage.Impl impl, DynamicImageObjectProperty<T> property)
            {
                this.impl = impl;
                this.property = property;
            }

            public T GetValue() => impl.GetValueObject<T>(property.Name);

            public void SetValue(T value) => impl.SetValueObject<T>(property.Name, value);
        }

        public readonly unsafe partial struct ValuePropertyAccessor<T>
            where T : unmanaged
        {
            internal ValuePropertyAccessor(DynamicImage.Impl impl, DynamicImageValueProperty<T> property)
            {
                this.impl = impl;
                this.property = property;
            }

            public T GetValue() => impl.GetValue<T>(property.Name);

            /// <summary>
            /// The value travels by readonly reference into Impl rather than being copied into this
            /// call.
            /// </summary>
            public void SetValue(in T value) => impl.SetValue<T>(property.Name, in value);
        }
    }
}
