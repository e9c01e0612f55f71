/*
 * Keeps a process-wide registry from owner type to the dependency properties registered through
 * the metadata-taking overloads here, so Effect can find every property it must copy onto its
 * device effect. Each of those overloads first registers with the WPF DependencyProperty system
 * and then appends the result to the owner's list; if WPF registration throws, nothing is added.
 * Enumeration starts at a given type and climbs BaseType, yielding each type's list in
 * registration order, so a subclass's properties come before its bases'. The dictionary and each
 * list have separate locks, and iteration runs over a snapshot outside both.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;

namespace PaintDotNet.UI.Media.Effects
{
    public static class EffectProperty
    {
        /// <summary>
        /// Guarded by locking the dictionary itself; each list value is guarded by locking that
        /// list.
        /// </summary>
        private static readonly Dictionary<Type, CopyOnWriteList<DependencyProperty>> typeToEffectPropertiesMap = new Dictionary<Type, CopyOnWriteList<DependencyProperty>>();

        /// <summary>
        /// Lazy iterator: locks are taken only as each type is reached, and properties added to a
        /// type after its snapshot is taken are not seen in that pass.
        /// </summary>
        internal static IEnumerable<DependencyProperty> EnumerateEffectProperties(Type ownerType)
        {
            Validate.IsNotNull(ownerType);

            Type? currentType = ownerType;

            while (currentType is not null)
            {
                CopyOnWriteList<DependencyProperty>? list;

                lock (typeToEffectPropertiesMap)
                {
                    typeToEffectPropertiesMap.TryGetValue(currentType, out list);
                }

                if (list is not null)
                {
                    IReadOnlyList<DependencyProperty> snapshot;
                    
                    lock (list)
                    {
                        snapshot = list.GetSnapshot();
                    }

                    int count = snapshot.Count;

                    for (int i = 0; i < count; ++i)
                    {
                        yield return snapshot[i];
                    }
                }

                // The DependencyObject check follows this move, so DependencyObject itself is
                // never looked up; a chain that reaches null first also ends the loop.
                currentType = currentType.BaseType;

                // We don't want to go past "Effect", and DependencyObject is a
                // less typed version of "Effect" for our purposes.
                if (currentType == typeof(DependencyObject))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same walk as the enumerable version but eager, handing each property to a struct action
        /// constrained by the generic parameter, so no iterator or delegate is allocated.
        /// </summary>
        internal static void EnumerateEffectProperties<TAction>(Type ownerType, in TAction accumulator)
            where TAction : IAction<DependencyProperty>
        {
            Validate.IsNotNull(ownerType);

            Type? currentType = ownerType;

            while (currentType is not null)
            {
                CopyOnWriteList<DependencyProperty>? list;

                lock (typeToEffectPropertiesMap)
                {
                    typeToEffectPropertiesMap.TryGetValue(currentType, out list);
                }

                if (list is not null)
                {
                    IReadOnlyList<DependencyProperty> snapshot;

                    lock (list)
                    {
                        snapshot = list.GetSnapshot();
                    }

                    for (int i = 0, n = snapshot.Count; i < n; ++i)
                    {
                        DependencyProperty value = snapshot[i];
                        // The in parameter is read-only, so Invoke is called on a local copy; any
                        // state Invoke changes in that copy is dropped before the next property.
                        TAction accCopy = accumulator;
                        accCopy.Invoke(value);
                    }
                }

                currentType = currentType.BaseType;

                // We don't want to go past "Effect", and DependencyObject is a
                // less typed version of "Effect" for our purposes.
                if (currentType == typeof(DependencyObject))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Read-only registrations record the public DependencyProperty taken from the key and
        /// return the key itself to the caller.
        /// </summary>
        private static DependencyPropertyKey AddEffectProperty(Type ownerType, DependencyPropertyKey propertyKey)
        {
            AddEffectProperty(ownerType, propertyKey.DependencyProperty);
            return propertyKey;
        }

        private static DependencyProperty AddEffectProperty(Type ownerType, DependencyProperty property)
        {
            Validate.Begin()
                .IsNotNull(ownerType)
                .IsNotNull(property)
                .Check();

            CopyOnWriteList<DependencyProperty> list;

            // Creates the owner's list on first use under the dictionary lock; the append happens
            // afterwards under the list's own lock.
            lock (typeToEffectPropertiesMap)
            {
                if (!typeToEffectPropertiesMap.TryGetValue(ownerType, out list!))
                {
                    list = new CopyOnWriteList<DependencyProperty>();
                    typeToEffectPropertiesMap.Add(ownerType, list);
                }
            }

            lock (list)
            {
                // Appends without a duplicate check. Registering the same name and owner twice
                // never reaches here, because DependencyProperty.Register throws on the second
                // call.
                list.Add(property);
            }

            return property;
        }

        /// <summary>
        /// This overload and the three-argument RegisterAttached skip the registry, so Effect never
        /// applies properties registered through them.
        /// </summary>
        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType)
        {
            return DependencyProperty.Register(name, propertyType, ownerType);
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata)
        {
            return AddEffectProperty(ownerType, DependencyProperty.Register(
                name,
                propertyType,
                ownerType,
                metadata));
        }

        public static DependencyProperty Register(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata,
            ValidateValueCallback validateValueCallback)
        {
            return AddEffectProperty(ownerType, DependencyProperty.Register(
                name,
                propertyType,
                ownerType,
                metadata,
                validateValueCallback));
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType)
        {
            return DependencyProperty.RegisterAttached(name, propertyType, ownerType);
        }

        /// <summary>
        /// Attached properties are recorded under ownerType, so they are enumerated only for
        /// effects whose type chain includes that owner.
        /// </summary>
        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterAttached(
                name,
                propertyType,
                ownerType,
                metadata));
        }

        public static DependencyProperty RegisterAttached(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata,
            ValidateValueCallback validateValueCallback)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterAttached(
                name,
                propertyType,
                ownerType,
                metadata,
                validateValueCallback));
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterAttachedReadOnly(
                name,
                propertyType,
                ownerType,
                metadata));
        }

        public static DependencyPropertyKey RegisterAttachedReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata,
            ValidateValueCallback validateValueCallback)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterAttachedReadOnly(
                name,
                propertyType,
                ownerType,
                metadata,
                validateValueCallback));
        }

        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterReadOnly(
                name,
                propertyType,
                ownerType,
                metadata));
        }
        
        public static DependencyPropertyKey RegisterReadOnly(
            string name,
            Type propertyType,
            Type ownerType,
            EffectPropertyMetadata metadata,
            ValidateValueCallback validateValueCallback)
        {
            return AddEffectProperty(ownerType, DependencyProperty.RegisterReadOnly(
                name,
                propertyType,
                ownerType,
                metadata,
                validateValueCallback));
        }
    }
}
