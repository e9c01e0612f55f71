/*
 * Collects dynamic image property registrations per owner type. On first request it seals a type
 * by merging the registrations along its class hierarchy into a DynamicImagePropertyMap.
 * Registrations and default overrides are accepted only while the target type is unsealed; once
 * GetPropertyMap has sealed a type, any further registration or override for it throws. Every read
 * and write of the shared dictionaries happens under one lock.
 */
using PaintDotNet.Collections;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DynamicImagePropertyRegistrar
    {
        private readonly Lock sync = new();
        /// <summary>
        /// Registrations keyed by the type they were made for; entries stay here even after that
        /// type is sealed.
        /// </summary>
        private readonly Dictionary<Type, DequeDictionary<string, IDynamicImagePropertyInfo>> unsealedTypesPropertyInfoMap = new();
        /// <summary>
        /// Finished maps per sealed type; a type's presence here is what makes it sealed.
        /// </summary>
        private readonly Dictionary<Type, DynamicImagePropertyMap> sealedTypesPropertyCollectionMap = new();

        public DynamicImagePropertyMap GetPropertyMap(Type ownerType, Type implType, Type propsType)
        {
            // These run before SealType because a registration for ownerType arriving after it is
            // sealed would throw instead of joining the map.
            RuntimeHelpers2.RunClassHierarchyConstructors(ownerType);
            RuntimeHelpers2.RunClassHierarchyConstructors(implType);
            RuntimeHelpers2.RunClassHierarchyConstructors(propsType);

            SealType(ownerType);
            // SealType released the lock before this point, but sealed entries are never removed,
            // so the map it just ensured is found here.
            using var l = sync.EnterScope();
            if (sealedTypesPropertyCollectionMap.TryGetValue(ownerType, out var propertyCollection))
            {
                return propertyCollection;
            }
            else
            {
                throw new KeyNotFoundException(ownerType.FullName);
            }
        }

        private void SealType(Type ownerType)
        {
            using var l = sync.EnterScope();
            // Sealing is idempotent: a type that is already sealed keeps its existing map.
            if (sealedTypesPropertyCollectionMap.ContainsKey(ownerType))
            {
                return;
            }

            var sortedPropertyInfos = new DequeDictionary<string, IDynamicImagePropertyInfo>(StringComparer.OrdinalIgnoreCase);

            foreach (var type in TypeExtensions.GetClassHierarchy(ownerType))
            {
                if (unsealedTypesPropertyInfoMap.TryGetValue(type, out var propertyInfos))
                {
                    foreach (var propertyInfo in propertyInfos.Values)
                    {
                        if (sortedPropertyInfos.TryGetValue(propertyInfo.Name, out var previousPropertyInfo))
                        {
                            // The same name registered by two different owner types is an error. A
                            // repeat from the same owner, such as one created by
                            // OverrideValuePropertyDefault for a derived type, replaces the
                            // earlier entry, so the entry met later in the walk supplies the
                            // default.
                            if (propertyInfo.OwnerType != previousPropertyInfo.OwnerType)
                            {
                                throw new InvalidOperationException($"{propertyInfo.OwnerType.FullName} registered a property with the same name ({propertyInfo.Name}) as the base class {previousPropertyInfo.OwnerType.FullName}");
                            }

                            // A replacement must keep the value type, since the storage size and
                            // the callback casts depend on it.
                            if (propertyInfo.ValueType != previousPropertyInfo.ValueType)
                            {
                                throw new InternalErrorException();
                            }
                        }

                        sortedPropertyInfos.AddOrUpdate(propertyInfo.Name, propertyInfo);
                    }
                }
            }

            var collection = new DynamicImagePropertyMap(ownerType, sortedPropertyInfos.Values);
            sealedTypesPropertyCollectionMap.Add(ownerType, collection);
        }

        // It's very dangerous if a bug causes an intermediate result to use an object property. Nobody will notice,
        // the intermediate bitmap will get cached across device context changes, and weird bugs will happen.
        // No one knows what types are stored in DynamicImageObjectProperty, so we can't generically fix this.
        [Obsolete("Object properties are dangerous -- read the comments on this method", true)]
        public DynamicImageObjectProperty<T> RegisterObjectProperty<T>(
            Type ownerType,
            string name,
            DynamicImagePropertyOptions options,
            DynamicImageObjectPropertyChangedCallback<T> propertyChangedCallback)
            where T : class
        {
            // Any call to this method fails to compile because of the error flag on the Obsolete
            // attribute.
            if (!typeof(DynamicImage).IsAssignableFrom(ownerType))
            {
                throw new ArgumentException($"{nameof(ownerType)} ({ownerType.FullName}) must derive from {nameof(DynamicImage)}");
            }

            using var l = sync.EnterScope();

            if (sealedTypesPropertyCollectionMap.ContainsKey(ownerType))
            {
                throw new InvalidOperationException($"Cannot register a new property for sealed type '{ownerType.FullName}'");
            }

            var propertyInfo = new DynamicImageObjectPropertyInfo<T>(
                ownerType,
                name,
                options,
                propertyChangedCallback);

            if (!unsealedTypesPropertyInfoMap.TryGetValue(ownerType, out var ownerTypePropertyInfos))
            {
                ownerTypePropertyInfos = new DequeDictionary<string, IDynamicImagePropertyInfo>(StringComparer.OrdinalIgnoreCase);
                unsealedTypesPropertyInfoMap.Add(ownerType, ownerTypePropertyInfos);
            }

            ownerTypePropertyInfos.Add(name, propertyInfo);

            return new DynamicImageObjectProperty<T>(ownerType, name);
        }

        public DynamicImageValueProperty<T> RegisterValueProperty<T>(
            Type ownerType,
            string name,
            DynamicImagePropertyOptions options,
            in T defaultValue,
            in T? minValue,
            in T? maxValue,
            DynamicImageValuePropertyChangedCallback<T> propertyChangedCallback)
            where T : unmanaged
        {
            // The owner must be DynamicImage or derive from it; IsAssignableFrom also accepts
            // DynamicImage itself.
            if (!typeof(DynamicImage).IsAssignableFrom(ownerType))
            {
                throw new ArgumentException($"{nameof(ownerType)} ({ownerType.FullName}) must derive from {nameof(DynamicImage)}");
            }

            using var l = sync.EnterScope();

            // A sealed type's map is fixed and shared, so new properties can no longer join it.
            if (sealedTypesPropertyCollectionMap.ContainsKey(ownerType))
            {
                throw new InvalidOperationException($"Cannot register a new property for sealed type '{ownerType.FullName}'");
            }

            var propertyInfo = new DynamicImageValuePropertyInfo<T>(
                ownerType,
                name,
                options,
                in defaultValue,
                in minValue,
                in maxValue,
                propertyChangedCallback);

            if (!unsealedTypesPropertyInfoMap.TryGetValue(ownerType, out var ownerTypePropertyInfos))
            {
                ownerTypePropertyInfos = new DequeDictionary<string, IDynamicImagePropertyInfo>(StringComparer.OrdinalIgnoreCase);
                unsealedTypesPropertyInfoMap.Add(ownerType, ownerTypePropertyInfos);
            }

            // Names are unique per owner type regardless of case, matching the comparer used by
            // the map and storage.
            if (ownerTypePropertyInfos.ContainsKey(name))
            {
                throw new ArgumentException($"{ownerType.FullName} already registered a property named '{name}'");
            }

            ownerTypePropertyInfos.Add(name, propertyInfo);

            // The returned handle carries the default, minimum and maximum. The registered info
            // also keeps the options and callback for storage.
            return new DynamicImageValueProperty<T>(ownerType, name, in defaultValue, in minValue, in maxValue);
        }

        /// <summary>
        /// Registers, for a derived type, a copy of an existing value property's info that differs
        /// only in its default value. The copy keeps the original OwnerType, so SealType accepts it
        /// as a replacement rather than a name clash.
        /// </summary>
        public void OverrideValuePropertyDefault<T>(
            DynamicImageValueProperty<T> property,
            Type forType,
            in T newDefaultValue)
            where T : unmanaged
        {
            if (property.OwnerType == forType)
            {
                throw new ArgumentException("Cannot override default for the same type");
            }

            if (!typeof(DynamicImage).IsAssignableFrom(forType))
            {
                throw new ArgumentException($"{nameof(forType)} ({forType.FullName}) must derive from {nameof(DynamicImage)}");
            }

            // forType must be a strict subclass of the property's owner; the equality check above
            // already excludes the owner itself.
            if (!property.OwnerType.IsAssignableFrom(forType))
            {
                throw new ArgumentException($"{nameof(forType)} ({forType.FullName}) must derive from {property.OwnerType.FullName}");
            }

            using var l = sync.EnterScope();

            if (sealedTypesPropertyCollectionMap.ContainsKey(forType))
            {
                throw new InvalidOperationException($"Cannot register a new property for sealed type '{forType.FullName}'");
            }

            // The original registration is looked up in the unsealed map, which still holds it
            // even after the owner type is sealed.
            if (!unsealedTypesPropertyInfoMap.TryGetValue(property.OwnerType, out var ownerTypePropertyInfos))
            {
                throw new InternalErrorException($"{property.OwnerType.FullName} has no registered properties");
            }

            if (!ownerTypePropertyInfos.TryGetValue(property.Name, out var preExistingPropertyInfo))
            {
                throw new InternalErrorException($"{property.OwnerType.FullName} does not have a property named '{property.Name}'");
            }

            // The cast throws InvalidCastException if the named property is an object property or
            // has a different value type.
            var preExistingPropertyInfo2 = (IDynamicImageValuePropertyInfo<T>)preExistingPropertyInfo;

            var newPropertyInfo = new DynamicImageValuePropertyInfo<T>(
                preExistingPropertyInfo2.OwnerType,
                preExistingPropertyInfo2.Name,
                preExistingPropertyInfo2.Options,
                in newDefaultValue,
                preExistingPropertyInfo2.MinValue,
                preExistingPropertyInfo2.MaxValue,
                preExistingPropertyInfo2.PropertyChangedCallback);

            if (!unsealedTypesPropertyInfoMap.TryGetValue(forType, out var forTypePropertyInfos))
            {
                forTypePropertyInfos = new DequeDictionary<string, IDynamicImagePropertyInfo>(StringComparer.OrdinalIgnoreCase);
                unsealedTypesPropertyInfoMap.Add(forType, forTypePropertyInfos);
            }

            // Stored under forType, so the new default reaches a map only through a hierarchy walk
            // that includes forType.
            forTypePropertyInfos.Add(newPropertyInfo.Name, newPropertyInfo);
        }
    }
}
