using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// The property storage of the Direct2DEffect wrappers (IProperties, with PropertyType) as the
    /// property accessors and converters of the effect framework take it (IDeviceEffectProperties,
    /// with DeviceEffectPropertyType). Both describe the same native property set and the two type
    /// enums have the same values, so each call is forwarded with its type cast. The view takes no
    /// reference of its own: the storage stays owned by the effect that it was bound to.
    /// </summary>
    internal class PropertiesAsDeviceEffectProperties
        : ObjectRefProxy<IProperties>,
          IDeviceEffectProperties
    {
        /// <summary>
        /// One view per storage, made on first use and kept for as long as the storage lives, so
        /// the accessors that the wrappers make on every property read share it.
        /// </summary>
        private static readonly ConditionalWeakTable<IProperties, IDeviceEffectProperties> views = new();

        /// <summary>
        /// Null stays null, so an accessor made before its properties are bound carries a null
        /// storage as before. An effect is seen as an IDeviceEffect, so its inputs can be reached.
        /// </summary>
        [return: NotNullIfNotNull(nameof(storage))]
        public static IDeviceEffectProperties? Create(IProperties? storage)
        {
            return storage switch
            {
                null => null,
                IDeviceEffectProperties deviceEffectProperties => deviceEffectProperties,
                _ => views.GetValue(storage, CreateView)
            };
        }

        private static IDeviceEffectProperties CreateView(IProperties storage)
        {
            return storage is IEffect effect
                ? new EffectAsDeviceEffect(effect)
                : new PropertiesAsDeviceEffectProperties(storage);
        }

        protected PropertiesAsDeviceEffectProperties(IProperties storage)
            : base(storage, ObjectRefProxyOptions.DoNotCreateRef)
        {
        }

        public int PropertyCount => this.InnerRef.PropertyCount;

        public unsafe void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
        {
            fixed (byte* pData = data)
            {
                this.InnerRef.UnsafeGetValue(index, (PropertyType)type, pData, data.Length);
            }
        }

        public unsafe void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
        {
            fixed (byte* pData = data)
            {
                this.InnerRef.UnsafeGetValueByName(name, (PropertyType)type, pData, data.Length);
            }
        }

        public IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
        {
            return this.InnerRef.GetValueRef(index, (PropertyType)type, interfaceType);
        }

        /// <summary>
        /// A missing value gives S_FALSE and leaves *ppValueRef null.
        /// </summary>
        public unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
        {
            if (iid == null || ppValueRef == null)
            {
                return HRESULT.E_POINTER;
            }

            *ppValueRef = null;
            IObjectRef? valueRef = this.InnerRef.GetValueRef(index, (PropertyType)type, typeof(IObjectRef));
            if (valueRef == null)
            {
                return HRESULT.S_FALSE;
            }

            using (valueRef)
            {
                return ComObject.GetIUnknown(valueRef, *iid, ppValueRef);
            }
        }

        public IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
        {
            return this.InnerRef.GetValueRefByName(name, (PropertyType)type, interfaceType);
        }

        public unsafe void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
        {
            fixed (byte* pData = data)
            {
                this.InnerRef.UnsafeSetValue(index, (PropertyType)type, pData, data.Length);
            }
        }

        public unsafe void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
        {
            fixed (byte* pData = data)
            {
                this.InnerRef.UnsafeSetValueByName(name, (PropertyType)type, pData, data.Length);
            }
        }

        public void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef)
        {
            this.InnerRef.SetValueRef(index, (PropertyType)type, valueRef);
        }

        public void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef)
        {
            this.InnerRef.SetValueRefByName(name, (PropertyType)type, valueRef);
        }

        /// <summary>
        /// The storage reports an unknown name as -1.
        /// </summary>
        public bool TryGetPropertyIndex(string name, out int index)
        {
            index = this.InnerRef.TryGetPropertyIndex(name);
            return index != -1;
        }

        public bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name)
        {
            name = this.InnerRef.TryGetPropertyName(index);
            return name != null;
        }

        /// <summary>
        /// The storage reports an index it does not have as Unknown.
        /// </summary>
        public bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
        {
            type = (DeviceEffectPropertyType)this.InnerRef.GetPropertyType(index);
            return type != DeviceEffectPropertyType.Unknown;
        }

        /// <summary>
        /// The sub-properties are a storage of their own, which the caller owns.
        /// </summary>
        public bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
        {
            IProperties? storage = this.InnerRef.TryGetSubProperties(index);
            subProperties = storage == null ? null : new PropertiesAsDeviceEffectProperties(storage, ObjectRefProxyOptions.AssumeOwnership);
            return subProperties != null;
        }

        private PropertiesAsDeviceEffectProperties(IProperties storage, ObjectRefProxyOptions proxyOptions)
            : base(storage, proxyOptions)
        {
        }

        /// <summary>
        /// The storage has the index when it knows a type for it.
        /// </summary>
        public bool TryGetValueSize(int index, out int size)
        {
            size = this.InnerRef.GetValueSize(index);
            return this.InnerRef.GetPropertyType(index) != PropertyType.Unknown;
        }

        /// <summary>
        /// An effect of the wrappers (IEffect) as an IDeviceEffect: its properties as above, its
        /// inputs and the image members forwarded.
        /// </summary>
        private sealed class EffectAsDeviceEffect
            : PropertiesAsDeviceEffectProperties,
              IDeviceEffect
        {
            public EffectAsDeviceEffect(IEffect effect)
                : base(effect)
            {
            }

            private IEffect Effect => (IEffect)this.InnerRef;

            public IDirect2DFactory Factory => this.Effect.Factory;

            public int InputCount
            {
                get => this.Effect.InputCount;
                set => this.Effect.InputCount = value;
            }

            public bool IsInputSet(int index)
            {
                using IDeviceImage? input = this.Effect.GetInput(index);
                return input != null;
            }

            public IDeviceImage GetInput(int index) => this.Effect.GetInput(index);

            public void SetInput(int index, IDeviceImage input, bool invalidate = true) => this.Effect.SetInput(index, input, invalidate);
        }
    }
}
