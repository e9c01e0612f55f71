/*
 * Defines the constructor of a value-type dynamic image property, plus two accessor structs. The
 * constructor records optional lower and upper bounds. Each accessor pairs an Impl with one
 * property and forwards every get and set to that Impl. It passes the property's name as the key,
 * so the property object only supplies its name. The object accessor handles reference types and
 * the value accessor handles unmanaged types.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class DynamicImageValueProperty<T>
        : DynamicImageProperty<T>
        where T : unmanaged
    {
        /// <summary>
        /// The default value goes to the base constructor, while the nullable minimum and maximum
        /// are kept on this type.
        /// </summary>
        public DynamicImageValueProperty(
            Type ownerType,
            string name,
            in T defaultValue,
            in T? minValue,
            in T? maxValue)
            : base(ownerType, name, defaultValue)
        {
            // Both bounds are stored exactly as passed, so a null argument leaves that bound as
            // null.
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }

    /// <summary>
    /// Represents an image effect that can be configured at runtime to perform relatively arbitrary
    /// operations of varying complexity.
    /// </summary>
    public abstract unsafe partial class DynamicImage
        : RefTrackedObject,
          IDynamicImage,
          ICustomImage
    {
        public readonly partial struct ObjectPropertyAccessor<T>
            where T : class
        {
            /// <summary>
            /// Stores the Impl and the property that every later GetValue and SetValue call on this
            /// accessor uses.
            /// </summary>
            internal ObjectPropertyAccessor(Impl impl, DynamicImageObjectProperty<T> property)
            {
                this.impl = impl;
                this.property = property;
            }

            public T GetValue()
            {
                // Reads through impl using only property.Name as the key.
                return impl.GetValueObject<T>(property.Name);
            }

            public void SetValue(T value)
            {
                impl.SetValueObject<T>(property.Name, value);
            }
        }

        public readonly partial struct ValuePropertyAccessor<T>
            where T : unmanaged
        {
            /// <summary>
            /// Same pairing as the object accessor, but limited to unmanaged value types.
            /// </summary>
            internal ValuePropertyAccessor(Impl impl, DynamicImageValueProperty<T> property)
            {
                this.impl = impl;
                this.property = property;
            }

            public T GetValue()
            {
                return impl.GetValue<T>(property.Name);
            }

            /// <summary>
            /// The value is passed by in reference, so larger structs are not copied on the way to
            /// impl.
            /// </summary>
            public void SetValue(in T value)
            {
                impl.SetValue(property.Name, value);
            }
        }
    }
}
