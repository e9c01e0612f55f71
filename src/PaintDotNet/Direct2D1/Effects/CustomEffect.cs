/*
 * Lets managed code define Direct2D effects. A sealed subclass of CustomEffect<TProperties, TImpl>
 * names a properties class and an implementation class, and the properties class describes its
 * inputs and properties through public accessor members. Registration info is built once per
 * closed generic type: an unbound TProperties is created, its metadata is read, and reflection
 * over its accessor properties yields the input and property definitions. Constructing an effect
 * first tries the factory. If the ID is not registered, it registers with the underlying Direct2D
 * factory and retries, then binds the properties object to the new effect. At run time the native
 * side reaches values through a marshaler that forwards to the implementation's
 * Properties.Storage.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Native;
using PaintDotNet.Interop;
using PaintDotNet.Threading;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Direct2D1;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class CustomEffectProperties
        : Direct2DEffectProperties
    {
        /// <summary>
        /// The ID comes from the runtime type's GUID, so each concrete properties class has its own
        /// ID and all its instances share it; the override is sealed so subclasses cannot
        /// substitute another.
        /// </summary>
        internal sealed override EffectID EffectID => new(this.GetType().GUID);

        /// <summary>
        /// The separate flag is needed because null is a valid cached result (no inputs), so a null
        /// check alone would rebuild the definition on every call.
        /// </summary>
        private bool haveCachedInputsDefinition = false;
        private EffectInputsDefinition? cachedInputsDefinition;
        /// <summary>
        /// Filled lazily by GetPropertyDefinitions; the built array is never null, so ??= is enough
        /// there.
        /// </summary>
        private EffectPropertyDefinition[]? propertyDefinitions;

        protected CustomEffectProperties()
        {
        }

        /// <summary>
        /// Registration metadata; without an override, empty strings are registered.
        /// </summary>
        protected internal virtual string GetDisplayName() => string.Empty;
        protected internal virtual string GetAuthor() => string.Empty;
        protected internal virtual string GetCategory() => string.Empty;
        protected internal virtual string GetDescription() => string.Empty;

        internal EffectInputsDefinition? GetInputsDefinition()
        {
            if (!this.haveCachedInputsDefinition)
            {
                this.cachedInputsDefinition = this.CreateInputsDefinition();
                this.haveCachedInputsDefinition = true;
            }

            return this.cachedInputsDefinition;
        }

        /// <summary>
        /// Finds every public instance property typed EffectInputAccessor, inherited ones included,
        /// and invokes its getter to learn the declared index. During registration this instance is
        /// unbound, so the getters run with a null Storage, which CreateInputAccessor only records.
        /// </summary>
        protected virtual EffectInputsDefinition? CreateInputsDefinition()
        {
            var usedIndices = new List<(PropertyInfo, EffectInputAccessor)>();
            var inputAccessorType = typeof(EffectInputAccessor);

            foreach (var property in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.PropertyType == inputAccessorType)
                {
                    var accessor = (EffectInputAccessor)property.GetGetMethod()!.Invoke(this, null)!;
                    usedIndices.Add((property, accessor));
                }
            }

            // After sorting, position i must hold index i. Indices 0, 2 fail at i = 1 (2 != 1),
            // and the duplicate set 0, 0, 1 also fails at i = 1 (0 != 1).
            usedIndices.Sort((a, b) => a.Item2.Index.CompareTo(b.Item2.Index));

            for (int i = 0, c = usedIndices.Count; i < c; ++i)
            {
                if (usedIndices[i].Item2.Index != i)
                {
                    throw new ArgumentException("The input indices are declared wrong. They must start at 0 and be sequential.");
                }
            }

            var result = new EffectInputDefinition[usedIndices.Count];

            for (int i = 0; i < result.Length; ++i)
            {
                // Each input is named after its C# property name, in index order.
                result[i] = new EffectInputDefinition(usedIndices[i].Item1.Name);
            }

            // No inputs yields null rather than an empty definition. Otherwise the minimum and
            // maximum input counts are both the number found, so the input count is fixed.
            return result.Length == 0 ? null : new EffectInputsDefinition(result.Length, result.Length, result);
        }

        internal EffectPropertyDefinition[] GetPropertyDefinitions()
        {
            this.propertyDefinitions ??= this.CreatePropertyDefinitions();
            return this.propertyDefinitions;
        }

        /// <summary>
        /// Matches properties whose type is any EffectPropertyAccessor&lt;T&gt; and keeps only
        /// non-negative indices. The inherited Cached, Precision, MinInputs and MaxInputs use
        /// indices that are negative as int after the unchecked cast, so they are left out. Info is
        /// a different type and never matches.
        /// </summary>
        protected virtual EffectPropertyDefinition[] CreatePropertyDefinitions()
        {
            var usedIndices = new List<(PropertyInfo, IEffectPropertyAccessor)>();
            var propertyAccessorTypeDefinition = typeof(EffectPropertyAccessor<>);

            foreach (var property in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var propertyType = property.PropertyType;

                if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == propertyAccessorTypeDefinition)
                {
                    var accessor = (IEffectPropertyAccessor)property.GetGetMethod()!.Invoke(this, null)!;

                    if (accessor.Index >= 0)
                    {
                        usedIndices.Add((property, accessor));
                    }
                }
            }

            // Same rule as for inputs: the kept indices must be exactly 0 to n-1.
            usedIndices.Sort((a, b) => a.Item2.Index.CompareTo(b.Item2.Index));

            for (int i = 0, c = usedIndices.Count; i < c; ++i)
            {
                if (usedIndices[i].Item2.Index != i)
                {
                    throw new ArgumentException("The property indices are declared wrong. They must start at 0 and be sequential.");
                }
            }

            var result = new EffectPropertyDefinition[usedIndices.Count];

            for (int i = 0; i < result.Length; ++i)
            {
                // The C# property name is passed as both the first and the third argument, with
                // the accessor's PropertyType between them.
                result[i] = new EffectPropertyDefinition(
                    usedIndices[i].Item1.Name,
                    usedIndices[i].Item2.PropertyType,
                    usedIndices[i].Item1.Name);
            }

            return result;
        }

        /// <summary>
        /// Overridable factory for the storage object; the base returns a new default
        /// CustomEffectImplPropertyStorage on each call.
        /// </summary>
        protected internal virtual CustomEffectImplPropertyStorage CreateStorage()
        {
            return new CustomEffectImplPropertyStorage();
        }
    }

    internal abstract class CustomEffect<TProperties, TImpl>
        : Direct2DEffect<TProperties>
        where TProperties : CustomEffectProperties, new()
        where TImpl : CustomEffectImpl<TProperties>, new()
    {
        /// <summary>
        /// Static, so each closed CustomEffect&lt;TProperties, TImpl&gt; type keeps its own
        /// registration info, built once by GetRegistrationInfo.
        /// </summary>
        private static EffectRegistrationInfo? registrationInfo = null;

        /// <summary>
        /// Reuses the cached registration info, so repeated calls hand the same object to the
        /// factory.
        /// </summary>
        internal static void Register(IDirect2DFactory1 factory)
        {
            factory.RegisterEffect(GetRegistrationInfo());
        }

        internal static void Register(IDeviceContext deviceContext)
        {
            // Gets the factory by casting the device context to IFactoryProperty1; the cast throws
            // if the context does not implement it.
            Register(((IFactoryProperty1)deviceContext).Factory);
        }

        /// <summary>
        /// The base constructor runs CreateEffectWithAutoRegistration first, so the native effect
        /// already exists and is bound when the class-structure check runs.
        /// </summary>
        protected CustomEffect(IEffectFactory factory)
            : base(CreateEffectWithAutoRegistration(factory))
        {
            VerifyClassStructure(this.GetType());
        }

        /// <summary>
        /// Requires the concrete type to be sealed and every class between it and
        /// CustomEffect&lt;TProperties, TImpl&gt; to be abstract. For sealed Blur : abstract
        /// BlurBase : CustomEffect&lt;P, I&gt;, the walk visits BlurBase, then CustomEffect, and
        /// stops. If BlurBase were not abstract, it throws. CustomEffect itself is abstract, so the
        /// loop ends there.
        /// </summary>
        private static void VerifyClassStructure(Type type)
        {
            if (!type.IsSealed)
            {
                throw new InternalErrorException("CustomEffects must be sealed");
            }

            Type baseType = type.BaseType!;

            while (true)
            {
                if (!baseType.IsAbstract)
                {
                    throw new InternalErrorException("The base class must be abstract -- branching inheritance is not allowed for CustomEffects");
                }

                if (baseType == typeof(CustomEffect<TProperties, TImpl>))
                {
                    break;
                }

                baseType = baseType.BaseType!;
            }
        }

        private static (IEffect, TProperties) CreateEffectWithAutoRegistration(IEffectFactory effectFactory)
        {
            var properties = new TProperties();
            // The Try form returns the failure code instead of throwing, so the unregistered case
            // can be told apart from other errors.
            var hr = effectFactory.TryCreateEffect(properties.EffectID, out var result);

            if (hr.IsError)
            {
                // If the effect is unrecognized (because we have not registered it), then automatically register it now.
                // An unregistered effect is reported either as 0x80070490 or as 0x88990028.
                if (hr.HResult != unchecked((int)0x80070490) &&
                    hr.HResult != unchecked((int)0x88990028))
                {
                    // Some other error -- propagate it
                    hr.ThrowIfError();
                }

                // Registration needs the Direct2D factory behind the effect factory; the holder is
                // disposed when the block ends.
                RefHolder<IDirect2DFactory1> direct2DFactoryHolder = EffectFactoryUtil.GetDirect2DFactory(effectFactory);
                using (direct2DFactoryHolder)
                {
                    if (!direct2DFactoryHolder.HasRef)
                    {
                        throw new ArgumentException("could not get the IDirect2DFactory1 from the IEffectFactory");
                    }

                    var direct2DFactory = direct2DFactoryHolder.Ref;
                    // Asks Direct2D whether the ID is known. Success means the effect is
                    // registered and creation failed for another reason, so the original creation
                    // error is thrown.
                    var checkHr = direct2DFactory.TryGetEffectProperties(properties.EffectID, out var _);

                    if (!checkHr.IsError)
                    {
                        // This is unexpected.
                        hr.ThrowIfError();
                    }

                    // Only when the lookup also reports an unregistered effect is the effect
                    // registered and created again, this time with the throwing CreateEffect. Any
                    // other lookup failure rethrows the original creation error, not the lookup's.
                    if (checkHr.HResult != unchecked((int)0x80070490) &&
                        checkHr.HResult != unchecked((int)0x88990028))
                    {
                        // Some other error -- propagate it
                        hr.ThrowIfError();
                    }
                    else
                    {
                        Register(direct2DFactory);
                        result = effectFactory.CreateEffect(properties.EffectID);
                    }
                }
            }

            // Binding happens on both paths, so the returned properties always read and write the
            // returned effect.
            properties.BindToStorage(result);
            return (result, properties);
        }

        /// <summary>
        /// Handed to registration as a delegate; each call yields a new TImpl.
        /// </summary>
        private static IEffectImpl CreateEffectImpl()
        {
            return new TImpl();
        }

        private static EffectRegistrationInfo GetRegistrationInfo()
        {
            // Double-checked: the unlocked test skips the lock once the info exists, and ??=
            // inside the lock keeps two racing threads from building it twice.
            if (registrationInfo is null)
            {
                lock (typeof(CustomEffect<TProperties, TImpl>))
                {
                    registrationInfo ??= CreateRegistrationInfo();
                }
            }

            return registrationInfo;
        }

        private static EffectRegistrationInfo CreateRegistrationInfo()
        {
            // This fresh, never-bound TProperties is used only to read metadata and definitions;
            // the reflection in GetInputsDefinition and GetPropertyDefinitions runs on it.
            var props = new TProperties();

            var displayName = props.GetDisplayName();
            var author = props.GetAuthor();
            var category = props.GetCategory();
            var description = props.GetDescription();
            var inputsDefinition = props.GetInputsDefinition();
            var defs = props.GetPropertyDefinitions();
            var marshaler = new EffectImplPropertyMarshaler();

            return new EffectRegistrationInfo(
                props.EffectID,
                CreateEffectImpl,
                displayName,
                author,
                category,
                description,
                inputsDefinition,
                defs,
                marshaler);
        }

        /// <summary>
        /// Bridges native property access to managed storage: each method casts the IEffectImpl to
        /// CustomEffectImpl&lt;TProperties&gt; and forwards to its Properties.Storage with the same
        /// index and type.
        /// </summary>
        private sealed class EffectImplPropertyMarshaler : IEffectImplPropertyMarshaler
        {
            public EffectImplPropertyMarshaler()
            {
            }

            public unsafe IObjectRef GetValueRef(IEffectImpl self, int index, PropertyType type, Type interfaceType)
            {
                return ((CustomEffectImpl<TProperties>)self).Properties.Storage.GetValueRef(index, type, interfaceType);
            }

            public unsafe void SetValueRef(IEffectImpl self, int index, PropertyType type, IObjectRef? valueRef)
            {
                ((CustomEffectImpl<TProperties>)self).Properties.Storage.SetValueRef(index, type, valueRef);
            }

            /// <summary>
            /// Copies the value into the caller's buffer, then reports the stored value's size from
            /// GetValueSize rather than echoing dataSize.
            /// </summary>
            public unsafe void UnsafeGetValue(IEffectImpl self, int index, PropertyType type, void* pData, int dataSize, out int actualSize)
            {
                var properties = ((CustomEffectImpl<TProperties>)self).Properties;
                var storage = properties.Storage;
                storage.UnsafeGetValue(index, type, pData, dataSize);
                actualSize = storage.GetValueSize(index);
            }

            public unsafe void UnsafeSetValue(IEffectImpl self, int index, PropertyType type, void* pData, int dataSize)
            {
                ((CustomEffectImpl<TProperties>)self).Properties.Storage.UnsafeSetValue(index, type, pData, dataSize);
            }
        }
    }
}
