/*
 * Base for a custom effect type that builds, once per closed generic type, the registration record
 * the factory needs by reflecting over TProperties. Register fetches that record lazily and hands
 * it to the factory. CreateRegistrationInfo collects the public input and property accessors,
 * requires their indices to run 0 to n-1, and names each definition after its .NET property. At
 * run time the nested storage class forwards the factory's property reads and writes to the
 * Properties storage of the TEffectImpl made by CreateEffectImpl.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Direct2D1.Effects
{
    public abstract class CustomEffect<TDerived, TEffectImpl, TProperties>
        : Direct2DEffect<TProperties>
            where TDerived : CustomEffect<TDerived, TEffectImpl, TProperties>
            where TEffectImpl : CustomEffectImpl<TProperties>, new()
            where TProperties : CustomEffectProperties, new()
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so each instantiation caches
        /// its own record; null until the first GetRegistrationInfo call.
        /// </summary>
        private static EffectRegistrationInfo registrationInfo;

        /// <summary>
        /// Runs once per closed generic type and rejects the case where TDerived names this base
        /// type itself rather than a subclass.
        /// </summary>
        static CustomEffect()
        {
            if (typeof(TDerived) == typeof(CustomEffect<TDerived, TEffectImpl, TProperties>))
            {
                throw new InternalErrorException("TDerived must actually be a derived class");
            }
        }

        public static void Register(IDirect2DFactory1 factory)
        {
            factory.RegisterEffect(GetRegistrationInfo());
        }

        /// <summary>
        /// Reaches the factory by casting the device context to IFactoryProperty1; a context that
        /// does not implement it throws InvalidCastException.
        /// </summary>
        public static void Register(IDeviceContext deviceContext)
        {
            Register(((IFactoryProperty1)deviceContext).Factory);
        }

        protected CustomEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Handed to the registration record as the creation callback; each call returns a new
        /// TEffectImpl.
        /// </summary>
        private static IEffectImpl CreateEffectImpl()
        {
            return new TEffectImpl();
        }

        private static EffectRegistrationInfo GetRegistrationInfo()
        {
            // Double-checked locking: the unlocked test skips the lock once the record exists, and
            // the test inside the lock keeps two racing threads from both building it.
            if (registrationInfo == null)
            {
                lock (typeof(CustomEffect<TDerived, TEffectImpl, TProperties>))
                {
                    if (registrationInfo == null)
                    {
                        registrationInfo = CreateRegistrationInfo();
                    }
                }
            }

            return registrationInfo;
        }

        private static EffectRegistrationInfo CreateRegistrationInfo()
        {
            // A temporary instance used only to call the accessor getters and read EffectID.
            var properties = new TProperties();

            var inputAccessors = new List<(PropertyInfo, EffectInputAccessor)>();
            var propertyAccessors = new List<(PropertyInfo, IEffectPropertyAccessor)>();

            Type effectPropertyAccessorGenHelper = typeof(EffectPropertyAccessor<>);
            Type effectInputAccessorHelper = typeof(EffectInputAccessor);

            // Only public instance properties are scanned; a type of exactly EffectInputAccessor
            // marks an input, a closed EffectPropertyAccessor<T> marks a property, and anything
            // else is ignored.
            foreach (PropertyInfo propertyInfo in typeof(TProperties).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var propertyType = propertyInfo.PropertyType;

                if (propertyType == effectInputAccessorHelper)
                {
                    EffectInputAccessor value = (EffectInputAccessor)propertyInfo.GetGetMethod().Invoke(properties, null);
                    inputAccessors.Add((propertyInfo, value));
                    continue;
                }

                if (propertyType.IsGenericType &&
                    propertyType.GetGenericTypeDefinition() == effectPropertyAccessorGenHelper)
                {
                    IEffectPropertyAccessor value = (IEffectPropertyAccessor)propertyInfo.GetGetMethod().Invoke(properties, null);

                    // Accessors with a negative index are left out of the registration rather than
                    // rejected.
                    if (value.Index >= 0)
                    {
                        propertyAccessors.Add((propertyInfo, value));
                    }

                    continue;
                }
            }

            // Sorting then requiring Index == i forces indices to be exactly 0..n-1: with inputs
            // at 0 and 2, the entry at i = 1 has Index 2 and registration throws; duplicates fail
            // the same way.
            inputAccessors.Sort((a, b) => a.Item2.Index.CompareTo(b.Item2.Index));

            for (int i = 0, n = inputAccessors.Count; i < n; ++i)
            {
                var propertyAccessor = inputAccessors[i];
                if (propertyAccessor.Item2.Index != i)
                {
                    throw new ArgumentException("The input indices are declared wrong. They must start at 0 and be sequential.");
                }
            }

            // Same rule for properties, checked after negative indices were dropped, so indices 0,
            // 1, 3 fail at i = 2.
            propertyAccessors.Sort((a, b) => a.Item2.Index.CompareTo(b.Item2.Index));

            for (int i = 0, n = propertyAccessors.Count; i < n; ++i)
            {
                if (propertyAccessors[i].Item2.Index != i)
                {
                    throw new ArgumentException("The property indicies are declared wrong. They must start at 0 and be sequential.");
                }
            }

            EffectInputDefinition[] inputs = new EffectInputDefinition[inputAccessors.Count];

            for (int i = 0; i < inputs.Length; ++i)
            {
                inputs[i] = new EffectInputDefinition(
                    inputAccessors[i].Item1.Name);
            }


            EffectPropertyDefinition[] propertyDefinitions = new EffectPropertyDefinition[propertyAccessors.Count];

            for (int i = 0; i < propertyDefinitions.Length; ++i)
            {
                // Each definition takes the .NET property name for both name arguments and the
                // accessor's PropertyType as its type.
                propertyDefinitions[i] = new EffectPropertyDefinition(
                    propertyAccessors[i].Item1.Name,
                    propertyAccessors[i].Item2.PropertyType,
                    propertyAccessors[i].Item1.Name);
            }

            var implPropertyStorage = new EffectImplPropertyStorage();

            return new EffectRegistrationInfo(
                properties.EffectID,
                CreateEffectImpl,
                typeof(TDerived).FullName,
                "",
                "",
                typeof(TDerived).FullName,
                null,
                inputs,
                propertyDefinitions,
                implPropertyStorage);
        }

        /// <summary>
        /// Bridges the factory's property calls to the effect implementation; each method casts the
        /// IEffectImpl it gets to TEffectImpl, so any other implementation throws
        /// InvalidCastException.
        /// </summary>
        private sealed class EffectImplPropertyStorage
            : IEffectImplPropertyStorage
        {
            public EffectImplPropertyStorage()
            {
            }

            public ComponentModel.IObjectRef GetValueRef(IEffectImpl self, int index, PropertyType type, Type interfaceType)
            {
                TEffectImpl effectImpl = (TEffectImpl)self;
                var properties = effectImpl.Properties;
                return properties.Storage.GetValueRef(index, type, interfaceType);
            }

            public void SetValueRef(IEffectImpl self, int index, PropertyType type, ComponentModel.IObjectRef valueRef)
            {
                TEffectImpl effectImpl = (TEffectImpl)self;
                var properties = effectImpl.Properties;
                properties.Storage.SetValueRef(index, type, valueRef);
            }

            public void UnsafeGetValue(IEffectImpl self, int index, PropertyType type, IntPtr pData, int dataSize, out int actualSize)
            {
                TEffectImpl effectImpl = (TEffectImpl)self;
                var properties = effectImpl.Properties;
                properties.Storage.UnsafeGetValue(index, type, pData, dataSize);
                // actualSize comes from GetValueSize for the stored value, not from the dataSize
                // the caller supplied.
                actualSize = properties.Storage.GetValueSize(index);
            }

            public void UnsafeSetValue(IEffectImpl self, int index, PropertyType type, IntPtr pData, int dataSize)
            {
                TEffectImpl effectImpl = (TEffectImpl)self;
                var properties = effectImpl.Properties;
                properties.Storage.UnsafeSetValue(index, type, pData, dataSize);
            }
        }
    }
}
