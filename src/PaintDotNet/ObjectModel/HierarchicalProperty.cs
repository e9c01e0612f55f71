/*
 * Builds value inheritance down a HierarchicalObject tree on top of dependency property coercion.
 * Registering with metadata whose Inherits is set wraps the metadata's coerce and change callbacks
 * and records the property against a target type in two locked static maps. The coerce wrapper
 * lets an object whose base value equals the default take the effective value of its nearest
 * target-type ancestor; the change wrapper checks the new value against the expected one and
 * either recoerces that object under the IsProcessingInheritance flag or recoerces its nearest
 * target-type descendants so the change flows down. HierarchicalObject starts the first pass
 * through EnumerateInheritingProperties.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal static class HierarchicalProperty
    {
        /// <summary>
        /// Maps a target type to the inheriting properties registered for it; lookups also visit
        /// base types. The map is locked on itself, and each list is locked on itself for Add and
        /// GetSnapshot.
        /// </summary>
        private readonly static Dictionary<Type, SnapshottableList<DependencyProperty>> typeToInheritingPropertiesMap =
            new Dictionary<Type, SnapshottableList<DependencyProperty>>();

        /// <summary>
        /// Maps each inheriting property to its target type, filled in RegisterInherited; the
        /// target type decides which ancestors a value comes from and which descendants receive it.
        /// </summary>
        private readonly static Dictionary<DependencyProperty, Type> inheritingPropertyToTargetTypeMap =
            new Dictionary<DependencyProperty, Type>();

        /// <summary>
        /// Per-object flag, true only while InheritingPropertyChanged recoerces that object;
        /// CoerceInheritingProperty reads it to hand back the ancestor's value. The key stays
        /// private, so only this class can set it.
        /// </summary>
        private readonly static DependencyPropertyKey IsProcessingInheritancePropertyKey =
            BasicProperty.RegisterAttachedReadOnly(
                "IsProcessingInheritance",
                typeof(bool),
                typeof(HierarchicalObject),
                new BasicPropertyMetadata(BooleanUtil.GetBoxed(false)));

        private readonly static DependencyProperty IsProcessingInheritanceProperty = IsProcessingInheritancePropertyKey.DependencyProperty;

        private static Type GetInheritingPropertyTargetType(DependencyProperty property)
        {
            Validate.IsNotNull(property);

            lock (inheritingPropertyToTargetTypeMap)
            {
                // The indexer throws KeyNotFoundException for a property that was not registered
                // as inheriting.
                return inheritingPropertyToTargetTypeMap[property];
            }
        }

        /// <summary>
        /// Yields the target type's own properties first, then those of each base type. Example:
        /// for a type C deriving from HierarchicalObject it visits C, HierarchicalObject,
        /// BasicObject and DependencyObject2, then stops when the base type is DependencyObject.
        /// </summary>
        internal static IEnumerator<DependencyProperty> EnumerateInheritingProperties(Type targetType)
        {
            Validate.IsNotNull(targetType);

            for (Type? currentType = targetType; currentType is not null; )
            {
                SnapshottableList<DependencyProperty>? properties;

                lock (typeToInheritingPropertiesMap)
                {
                    typeToInheritingPropertiesMap.TryGetValue(currentType, out properties);
                }

                if (properties is not null)
                {
                    IReadOnlyList<DependencyProperty> propertiesSnapshot;

                    // Only the snapshot is iterated, and the lock is released before any item is
                    // yielded, so the caller's work runs unlocked.
                    lock (properties)
                    {
                        propertiesSnapshot = properties.GetSnapshot();
                    }

                    for (int i = 0; i < propertiesSnapshot.Count; ++i)
                    {
                        DependencyProperty p = propertiesSnapshot[i];
                        yield return p;
                    }
                }

                currentType = currentType.BaseType;

                if (currentType == typeof(DependencyObject))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same walk as the iterator above, calling the action for each property instead of
        /// yielding; a struct action such as CoerceInheritingPropertyClosure is called without
        /// allocating.
        /// </summary>
        internal static void EnumerateInheritingProperties<TAction>(Type targetType, in TAction accumulator)
            where TAction : IAction<DependencyProperty>
        {
            Validate.IsNotNull(targetType);

            for (Type? currentType = targetType; currentType is not null; )
            {
                SnapshottableList<DependencyProperty>? properties;

                lock (typeToInheritingPropertiesMap)
                {
                    typeToInheritingPropertiesMap.TryGetValue(currentType, out properties);
                }

                if (properties is not null)
                {
                    IReadOnlyList<DependencyProperty> propertiesSnapshot;

                    lock (properties)
                    {
                        propertiesSnapshot = properties.GetSnapshot();
                    }

                    for (int i = 0, n = propertiesSnapshot.Count; i < n; ++i)
                    {
                        var p = propertiesSnapshot[i];
                        // The in parameter is read-only, so each property gets a fresh copy of the
                        // action and any state the action changes is dropped after that call.
                        var action = accumulator;
                        action.Invoke(p);
                    }
                }

                currentType = currentType.BaseType;

                if (currentType == typeof(DependencyObject))
                {
                    break;
                }
            }
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType)
        {
            return Register(name, propertyType, ownerType, null, null);
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata)
        {
            return Register(name, propertyType, ownerType, metadata, null);
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata,
            ValidateValueCallback? validateValueCallback)
        {
            // Only metadata with Inherits set goes through RegisterInherited; other properties are
            // registered plainly and never enter the maps, so HierarchicalObject never recoerces
            // them. For a non-attached property the owner type also serves as the target type.
            if (metadata is not null && metadata.Inherits)
            {
                // The result is already the DependencyProperty, so the identity function extracts
                // it.
                return RegisterInherited(
                    (s, pt, ot, md, vvc) => BasicProperty.Register(s, pt, ot, md, vvc),
                    p => p,
                    name,
                    propertyType,
                    ownerType,
                    ownerType,
                    metadata,
                    validateValueCallback);
            }
            else
            {
                return BasicProperty.Register(name, propertyType, ownerType, metadata, validateValueCallback);
            }
        }

        /// <summary>
        /// The target type can differ from the owner: values pass between objects of targetType,
        /// skipping objects of other types in between.
        /// </summary>
        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType)
        {
            return RegisterAttached(name, propertyType, targetType, ownerType, null);
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata)
        {
            return RegisterAttached(name, propertyType, targetType, ownerType, metadata, null);
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata,
            ValidateValueCallback? validateValueCallback)
        {
            if (metadata is not null && metadata.Inherits)
            {
                return RegisterInherited(
                    (s, pt, ot, md, vvc) => BasicProperty.RegisterAttached(s, pt, ot, md, vvc),
                    p => p,
                    name,
                    propertyType,
                    targetType,
                    ownerType,
                    metadata,
                    validateValueCallback);
            }
            else
            {
                // Without inheritance targetType plays no part.
                return BasicProperty.RegisterAttached(name, propertyType, ownerType, metadata, validateValueCallback);
            }
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType,
            HierarchicalPropertyMetadata metadata)
        {
            return RegisterAttachedReadOnly(name, propertyType, targetType, ownerType, metadata, null);
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata,
            ValidateValueCallback? validateValueCallback)
        {
            if (metadata is not null && metadata.Inherits)
            {
                // The key goes back to the caller, while the maps store its DependencyProperty.
                return RegisterInherited(
                    (s, pt, ot, md, vvc) => BasicProperty.RegisterAttachedReadOnly(s, pt, ot, md, vvc),
                    pk => pk.DependencyProperty,
                    name,
                    propertyType,
                    targetType,
                    ownerType,
                    metadata,
                    validateValueCallback);
            }
            else
            {
                return BasicProperty.RegisterAttachedReadOnly(name, propertyType, ownerType, metadata, validateValueCallback);
            }
        }

        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            HierarchicalPropertyMetadata metadata)
        {
            return RegisterReadOnly(name, propertyType, ownerType, metadata, null);
        }

        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            HierarchicalPropertyMetadata? metadata,
            ValidateValueCallback? validateValueCallback)
        {
            if (metadata is not null && metadata.Inherits)
            {
                return RegisterInherited(
                    (s, pt, ot, md, vvc) => BasicProperty.RegisterReadOnly(s, pt, ot, md, vvc),
                    pk => pk.DependencyProperty,
                    name,
                    propertyType,
                    ownerType,
                    ownerType,
                    metadata,
                    validateValueCallback);
            }
            else
            {
                return BasicProperty.RegisterReadOnly(name, propertyType, ownerType, metadata, validateValueCallback);
            }
        }

        private static bool GetIsProcessingInheritance(HierarchicalObject target)
        {
            // Every HierarchicalObject has this value, false by default from its metadata.
            return (bool)target.GetValue(IsProcessingInheritanceProperty).NotNull();
        }

        private static void SetIsProcessingInheritance(HierarchicalObject target, bool value)
        {
            target.SetValue(IsProcessingInheritancePropertyKey, BooleanUtil.GetBoxed(value));
        }

        /// <summary>
        /// Returns the effective value of the nearest ancestor whose type is targetType or derives
        /// from it, or UnsetValue when there is none. Example: a parent of type X, not assignable,
        /// and a grandparent of type A, assignable: the grandparent's GetValue is returned, whether
        /// it comes from a local value, its own inheritance or the default.
        /// </summary>
        private static object GetInheritedEffectiveValue(HierarchicalObject target, DependencyProperty property)
        {
            Validate.Begin().IsNotNull(target).IsNotNull(property).Check();
            Type targetType = GetInheritingPropertyTargetType(property);

            for (HierarchicalObject? p = target.GetHierarchyParent(); p is not null; p = p.GetHierarchyParent())
            {
                if (targetType.IsAssignableFrom(p.GetType()))
                {
                    return p.GetValue(property);
                }
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Unlike GetInheritedEffectiveValue, it keeps climbing past matching ancestors without a
        /// local value, so it finds the nearest ancestor where the value was actually set;
        /// UnsetValue means none was set anywhere above.
        /// </summary>
        private static object GetInheritedLocalValue(HierarchicalObject target, DependencyProperty property)
        {
            Validate.Begin().IsNotNull(target).IsNotNull(property).Check();
            Type targetType = GetInheritingPropertyTargetType(property);

            for (HierarchicalObject? p = target.GetHierarchyParent(); p is not null; p = p.GetHierarchyParent())
            {
                if (targetType.IsAssignableFrom(p.GetType()))
                {
                    object localValue = p.ReadLocalValue(property);

                    if (!ReferenceEquals(localValue, DependencyProperty.UnsetValue))
                    {
                        return localValue;
                    }
                }
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// A null callback leaves the value as it is.
        /// </summary>
        private static object CoerceValue(DependencyObject d, object baseValue, CoerceValueCallback? coerceValueCallback)
        {
            if (coerceValueCallback is null)
            {
                return baseValue;
            }
            else
            {
                return coerceValueCallback(d, baseValue);
            }
        }

        /// <summary>
        /// Reference types other than string compare by identity; value types and strings use
        /// object.Equals. Example: two separately boxed ints of 5 fail the first identity check but
        /// are equal through object.Equals.
        /// </summary>
        private static bool Equals(DependencyProperty property, object? value1, object? value2)
        {
            if (value1 == value2)
            {
                return true;
            }

            Type vt = property.PropertyType;

            if (!vt.IsValueType && vt != typeof(string))
            {
                return value1 == value2;
            }

            return Equals(value1, value2);
        }

        /// <summary>
        /// Computes the value the target is expected to hold: its own local value, else the default
        /// when it has no parent, else the nearest ancestor's local value, else the default, each
        /// passed through the original coerce callback. Example: no local value here, a parent
        /// without one, a grandparent of the target type with local 3: the result is the coerced 3.
        /// </summary>
        private static object GetTargetEffectiveValue(HierarchicalObject target, DependencyProperty property, object defaultValue, CoerceValueCallback? coerceValueCallback)
        {
            object localValue = target.ReadLocalValue(property);

            if (!ReferenceEquals(localValue, DependencyProperty.UnsetValue))
            {
                return CoerceValue(target, localValue, coerceValueCallback);
            }

            if (target.GetHierarchyParent() is null)
            {
                return CoerceValue(target, defaultValue, coerceValueCallback);
            }

            object inheritedLocalValue = GetInheritedLocalValue(target, property);

            if (!ReferenceEquals(inheritedLocalValue, DependencyProperty.UnsetValue))
            {
                return CoerceValue(target, inheritedLocalValue, coerceValueCallback);
            }

            return CoerceValue(target, defaultValue, coerceValueCallback);
        }

        private static TResult RegisterInherited<TResult>(
            Func<string, Type, Type, BasicPropertyMetadata?, ValidateValueCallback?, TResult> registerFn,
            Func<TResult, DependencyProperty> getPropertyFn,
            string name,
            Type propertyType,
            Type targetType,
            Type ownerType,
            HierarchicalPropertyMetadata metadata,
            ValidateValueCallback? validateValueCallback)
        {
            // The wrappers below capture this variable; it is assigned as soon as registerFn
            // returns.
            DependencyProperty? property = null;

            // The original callbacks are read before being replaced, so the wrappers can still
            // call them.
            PropertyChangedCallback? originalPropertyChangedCallback = metadata.PropertyChangedCallback;
            CoerceValueCallback? originalCoerceValueCallback = metadata.CoerceValueCallback;
            object defaultValue = metadata.DefaultValue;

            PropertyChangedCallback pcc = (s, e) => InheritingPropertyChanged(
                property!, // we don't invoke until later
                defaultValue,
                originalPropertyChangedCallback,
                originalCoerceValueCallback,
                s,
                e);

            CoerceValueCallback cvc = (dO, bV) => CoerceInheritingProperty(
                property!, // we don't invoke until later
                defaultValue,
                originalCoerceValueCallback,
                dO,
                bV);

            // These must be set before registerFn, since registration seals the metadata and a
            // sealed PropertyMetadata throws on changes.
            metadata.CoerceValueCallback = cvc;
            metadata.PropertyChangedCallback = pcc;

            // Registration uses ownerType; targetType is only recorded in the maps below.
            TResult registerResult = registerFn(name, propertyType, ownerType, metadata, validateValueCallback);

            property = getPropertyFn(registerResult);

            SnapshottableList<DependencyProperty>? inheritingPropertiesForType;

            lock (typeToInheritingPropertiesMap)
            {
                // The first inheriting property for a target type creates its list.
                if (!typeToInheritingPropertiesMap.TryGetValue(targetType, out inheritingPropertiesForType))
                {
                    inheritingPropertiesForType = new SnapshottableList<DependencyProperty>();
                    typeToInheritingPropertiesMap.Add(targetType, inheritingPropertiesForType);
                }
            }

            lock (inheritingPropertyToTargetTypeMap)
            {
                inheritingPropertyToTargetTypeMap.Add(property, targetType);
            }

            lock (inheritingPropertiesForType)
            {
                inheritingPropertiesForType.Add(property);
            }

            return registerResult;
        }

        /// <summary>
        /// Depth-first, in child order, yields the nearest descendants of the target type under
        /// rootObject, searching below only those children that are not of the target type. A
        /// match's own descendants are reached when recoercing the match changes its value and its
        /// change callback runs.
        /// </summary>
        private static IEnumerable<HierarchicalObject> GetInheritedPropertyLandingSites(
            HierarchicalObject rootObject,
            DependencyProperty property)
        {
            Type targetType = GetInheritingPropertyTargetType(property);

            using (var hierarchyChildren = rootObject.GetHierarchyChildrenEnumerator())
            {
                while (hierarchyChildren.MoveNext())
                {
                    HierarchicalObject child = hierarchyChildren.Current;

                    if (targetType.IsAssignableFrom(child.GetType()))
                    {
                        yield return child;
                    }
                    else
                    {
                        foreach (HierarchicalObject s in GetInheritedPropertyLandingSites(child, property))
                        {
                            yield return s;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after each change of an inheriting property on an object. If the new value differs
        /// from what GetTargetEffectiveValue expects, the object is recoerced and the method
        /// returns early, skipping propagation and the original callback; the recoercion raises its
        /// own change if the value moves. Otherwise the nearest target-type descendants are
        /// recoerced and then the original callback runs.
        /// </summary>
        private static void InheritingPropertyChanged(
            DependencyProperty property,
            object defaultValue,
            PropertyChangedCallback? propertyChangedCallback,
            CoerceValueCallback? coerceValueCallback,
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            HierarchicalObject target = (HierarchicalObject)sender;
            object targetEffectiveValue = GetTargetEffectiveValue(target, property, defaultValue, coerceValueCallback);

            if (!Equals(property, e.NewValue, targetEffectiveValue))
            {
                // The property is being re-inherited. We need to recoerce.

                SetIsProcessingInheritance(target, true);
                // The flag is true only for this coercion, so CoerceInheritingProperty returns the
                // ancestor's effective value when the object has no local value.
                target.CoerceValue(property);
                SetIsProcessingInheritance(target, false);
                return;
            }
            else
            {
                // Descendants are recoerced before the original callback runs, so the change has
                // already reached them when it is called.
                foreach (HierarchicalObject s in GetInheritedPropertyLandingSites(target, property))
                {
                    s.CoerceValue(property);
                }
            }

            propertyChangedCallback?.Invoke(sender, e);
        }

        /// <summary>
        /// Replaces the original coerce callback. A value on an object with no parent, or one
        /// different from the default, is only passed through the original callback; values equal
        /// to the default, a local value equal to it included, may be replaced by the nearest
        /// target-type ancestor's value as traced below.
        /// </summary>
        private static object CoerceInheritingProperty(
            DependencyProperty property,
            object defaultValue,
            CoerceValueCallback? coerceValueCallback,
            DependencyObject target,
            object? baseValue)
        {
            var childObject = (HierarchicalObject)target;
            HierarchicalObject? parent = childObject.GetHierarchyParent();
            object coercedValue = CoerceValue(childObject, baseValue!, coerceValueCallback);

            if (parent is null)
            {
                return coercedValue;
            }

            // Two arguments bind to object.Equals, so this is value equality for every type,
            // unlike the three-argument helper above.
            if (!Equals(baseValue, defaultValue))
            {
                return coercedValue;
            }

            object inheritedEffectiveValue = GetInheritedEffectiveValue(childObject, property);

            // Here != compares references with the UnsetValue sentinel.
            if (inheritedEffectiveValue != DependencyProperty.UnsetValue && Equals(property, inheritedEffectiveValue, coercedValue))
            {
                return coercedValue;
            }
            else if (GetIsProcessingInheritance(childObject))
            {
                // During re-inheritance an own local value wins; otherwise the ancestor's
                // effective value is taken.
                if (!ReferenceEquals(childObject.ReadLocalValue(property), DependencyProperty.UnsetValue))
                {
                    return coercedValue;
                }

                return inheritedEffectiveValue;
            }
            else
            {
                // Outside re-inheritance the ancestor's value is used only if some target-type
                // ancestor set it locally. Example: default 0, no local value here, a parent of
                // the target type with local 7: inherited 7 differs from coerced 0, the current
                // value 0 equals coerced 0, so 7 is returned.
                object inheritedLocalValue = GetInheritedLocalValue(childObject, property);

                if (ReferenceEquals(inheritedLocalValue, DependencyProperty.UnsetValue))
                {
                    return coercedValue;
                }
                else
                {
                    object value = childObject.GetValue(property);

                    if (!Equals(value, coercedValue))
                    {
                        return coercedValue;
                    }
                    else
                    {
                        object newValue;

                        if (ReferenceEquals(inheritedEffectiveValue, DependencyProperty.UnsetValue))
                        {
                            newValue = CoerceValue(childObject, defaultValue, coerceValueCallback);
                        }
                        else
                        {
                            newValue = inheritedEffectiveValue;
                        }

                        if (!Equals(value, newValue))
                        {
                            return newValue;
                        }

                        // Reached when the new candidate also equals the current value; the code
                        // treats that state as an internal error.
                        throw new InternalErrorException();
                    }
                }
            }
        }
    }
}
