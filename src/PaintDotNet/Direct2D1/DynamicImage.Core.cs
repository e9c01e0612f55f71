/*
 * Pairs the public DynamicImage with an Impl that the derived class builds through CreateImpl
 * during construction. Every public member, the factory lookups and the inner-image request go
 * through the Implementation getter, which stops calls once the image is disposed. One static
 * registrar, shared by all image types, keeps the registered properties and per-type default
 * overrides, and builds the property map each Impl uses. Props and the accessor structs give typed
 * access to one input or one property by holding the Impl together with an index or a property
 * key.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The image side of a dynamic image: it forwards the <see cref="IDynamicImage"/> members to its
    /// <see cref="Impl"/>, which holds the inputs, the property values and the output image that is
    /// rebuilt on demand after a change. Drawing the image draws that output
    /// (<see cref="ICustomImage.CreateInnerImageRef"/>).
    /// </summary>
    public abstract unsafe partial class DynamicImage
    {
        /// <summary>
        /// Static and shared by every dynamic image type; properties are registered into it from
        /// static field initializers such as PrecisionProperty.
        /// </summary>
        private static readonly DynamicImagePropertyRegistrar propertyRegistrar = new();

        /// <summary>
        /// Set by the constructor and set back to null by Dispose.
        /// </summary>
        private Impl? impl;

        /// <summary>
        /// The device context is checked before CreateImpl runs. CreateImpl is called from this
        /// constructor, so it runs before the derived class's constructor body and cannot rely on
        /// fields that body sets.
        /// </summary>
        private protected DynamicImage(IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);
            deviceContext.VerifyNotDisposed();
            // GetType() passes the most derived type, so the Impl is built and its property map
            // looked up for the concrete image type.
            this.impl = CreateImpl(GetType(), deviceContext);
        }

        private protected abstract Impl CreateImpl(Type ownerType, IDeviceContext deviceContext);

        private protected Impl Implementation
        {
            get
            {
                VerifyNotDisposed();
                // Dispose leaves impl null; the null-forgiving read relies on VerifyNotDisposed
                // stopping calls after that.
                return this.impl!;
            }
        }

        public Props Properties => Implementation.Properties;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The Impl is released only on the disposing path and is left alone during
                // finalization.
                DisposableUtil.Free(ref this.impl);
            }

            base.Dispose(disposing);
        }

        internal static DynamicImageValueProperty<T> RegisterValueProperty<T>(
            Type ownerType,
            string name,
            DynamicImagePropertyOptions options,
            in T defaultValue,
            T? minimumValue = null,
            T? maximumValue = null,
            DynamicImageValuePropertyChangedCallback<T>? onChanged = null)
            where T : unmanaged
        {
            // The registrar ties the property to ownerType; the returned object is the key that
            // accessors and Impl lookups use.
            return propertyRegistrar.RegisterValueProperty(ownerType, name, options, in defaultValue, in minimumValue, in maximumValue, onChanged!);
        }

        internal static DynamicImageValueProperty<T> RegisterValueProperty<T>(
            Type ownerType,
            string name,
            in T value,
            T? minValue = null,
            T? maxValue = null,
            DynamicImageValuePropertyChangedCallback<T>? onChanged = null)
            where T : unmanaged
        {
            // Same as the overload above, with the default property options.
            return RegisterValueProperty(ownerType, name, DynamicImagePropertyOptions.Default, in value, minValue, maxValue, onChanged);
        }

        internal static void OverrideValuePropertyDefault<T>(
            DynamicImageValueProperty<T> property,
            Type forType,
            in T newDefaultValue)
            where T : unmanaged
        {
            // Gives forType its own default for a property that is already registered, without
            // registering a new property.
            propertyRegistrar.OverrideValuePropertyDefault(property, forType, in newDefaultValue);
        }

        private static DynamicImagePropertyMap GetPropertyMap(Type ownerType, Type implType, Type propsType)
        {
            // The map depends on all three types: the owner, the concrete Impl type and the
            // concrete Props type.
            return propertyRegistrar.GetPropertyMap(ownerType, implType, propsType);
        }

        #region IDynamicImage

        public int InputCount
        {
            get => Implementation.InputCount;
            set => Implementation.InputCount = value;
        }

        public int MaxInputCount => Implementation.MaxInputCount;

        public int MinInputCount => Implementation.MinInputCount;

        public BufferPrecision Precision
        {
            get => Implementation.Precision;
            set => Implementation.Precision = value;
        }

        /// <summary>
        /// Returns a new reference that the caller disposes; an unset input comes back as null.
        /// </summary>
        public IDeviceImage GetInput(int index) => Implementation.GetInput(index)!;

        public IDynamicImageInputInfo GetInputInfo(int index) => Implementation.GetInputInfo(index);

        public IDynamicImagePropertyInfo GetPropertyInfo(string propertyName) => Implementation.GetPropertyInfo(propertyName);

        public IReadOnlyList<IDynamicImagePropertyInfo> GetPropertyInfos() => Implementation.GetPropertyInfos();

        public void GetValue(string propertyName, Span<byte> value) => Implementation.GetValue(propertyName, value);

        public object GetValueObject(string propertyName) => Implementation.GetValueObject(propertyName)!;

        public int GetValueSize(string propertyName) => Implementation.GetValueSize(propertyName);

        /// <summary>
        /// The Impl takes its own reference to image, so the caller keeps and disposes its own.
        /// </summary>
        public void SetInput(int index, IDeviceImage image) => Implementation.SetInput(index, image);

        /// <summary>
        /// The bytes are checked against the property's bounds by the Impl before they are stored.
        /// </summary>
        public void SetValue(string propertyName, ReadOnlySpan<byte> value) => Implementation.SetValue(propertyName, value);

        public void SetValueObject(string propertyName, object value) => Implementation.SetValueObject(propertyName, value);

        #endregion

        public IDirect2DFactory Factory => Implementation.DeviceContext.Factory;

        /// <summary>
        /// Gives the native factory of the device context the image was created with.
        /// </summary>
        HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory7)
        {
            return Implementation.DeviceContext.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Builds the output on the first call after any change, and returns a new reference on
        /// every call.
        /// </summary>
        IDeviceImage ICustomImage.CreateInnerImageRef() => Implementation.CreateOutputRef();

        /// <summary>
        /// Gets and sets one input of the image by its index.
        /// </summary>
        public readonly struct InputAccessor
        {
            private readonly Impl impl;
            private readonly int index;

            internal InputAccessor(Impl impl, int index)
            {
                this.impl = impl;
                this.index = index;
            }

            public int Index => this.index;

            /// <summary>
            /// A new reference to the input, which the caller disposes; null when it is not set.
            /// </summary>
            public IDeviceImage? Get() => this.impl.GetInput(this.index);

            /// <summary>
            /// Null clears the input. Passing the instance already stored changes nothing, and any
            /// other value drops the built output.
            /// </summary>
            public void Set(IDeviceImage? image) => this.impl.SetInput(this.index, image);
        }

        public readonly partial struct ValuePropertyAccessor<T>
            where T : unmanaged
        {
            /// <summary>
            /// Holds only the Impl and the property key; the value itself is always read from and
            /// written to the Impl.
            /// </summary>
            private readonly Impl impl;
            private readonly DynamicImageValueProperty<T> property;
        }

        public readonly partial struct ObjectPropertyAccessor<T>
            where T : class
        {
            /// <summary>
            /// Holds only the Impl and the property key, like the value accessor.
            /// </summary>
            private readonly Impl impl;
            private readonly DynamicImageObjectProperty<T> property;
        }

        /// <summary>
        /// The typed view of an image's properties, made by its <see cref="Impl"/>; derived images
        /// add their own accessors.
        /// </summary>
        public abstract class Props
        {
            /// <summary>
            /// The precision of the image's intermediate buffers; Unknown leaves it to the device
            /// context.
            /// </summary>
            internal static readonly DynamicImageValueProperty<BufferPrecision> PrecisionProperty =
                RegisterValueProperty(typeof(DynamicImage), nameof(Precision), value: BufferPrecision.Unknown);

            /// <summary>
            /// The same Impl that created this Props and that every accessor made here will use.
            /// </summary>
            private readonly Impl impl;

            private protected Props(Impl impl)
            {
                this.impl = impl;
            }

            private protected Impl Implementation => this.impl;

            /// <summary>
            /// Each read makes a new accessor struct; it is cheap because it only carries two
            /// references.
            /// </summary>
            public ValuePropertyAccessor<BufferPrecision> Precision => CreatePropertyAccessor(PrecisionProperty);

            /// <summary>
            /// The index is not checked here; an out-of-range index throws only when the accessor's
            /// Get or Set reaches the Impl.
            /// </summary>
            private protected InputAccessor CreateInputAccessor(int inputIndex)
            {
                return new InputAccessor(this.impl, inputIndex);
            }

            private protected ValuePropertyAccessor<T> CreatePropertyAccessor<T>(DynamicImageValueProperty<T> property)
                where T : unmanaged
            {
                return new ValuePropertyAccessor<T>(this.impl, property);
            }

            private protected ObjectPropertyAccessor<T> CreatePropertyAccessor<T>(DynamicImageObjectProperty<T> property)
                where T : class
            {
                return new ObjectPropertyAccessor<T>(this.impl, property);
            }
        }
    }
}
