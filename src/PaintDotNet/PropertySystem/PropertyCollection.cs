using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// The properties of an effect, file type or settings page, in their order, together with the
    /// rules that tie them to each other (for example a property made read-only by another's value).
    /// The rules are applied once when the collection is made, and again whenever a property's value
    /// changes.
    /// </summary>
    public sealed class PropertyCollection
        : IEnumerable<Property>,
          ICloneable
    {
        private readonly List<Property> properties;
        private readonly Dictionary<string, Property> byName;
        private readonly List<PropertyCollectionRule> rules;

        public PropertyCollection(IEnumerable<Property> properties)
            : this(properties, Array.Empty<PropertyCollectionRule>())
        {
        }

        /// <summary>
        /// Takes the properties themselves (not copies) and copies of the rules; two properties with
        /// the same name throw ArgumentException.
        /// </summary>
        public PropertyCollection(IEnumerable<Property> properties, IEnumerable<PropertyCollectionRule> rules)
        {
            ArgumentNullException.ThrowIfNull(properties);
            ArgumentNullException.ThrowIfNull(rules);

            this.properties = new List<Property>();
            this.byName = new Dictionary<string, Property>(StringComparer.Ordinal);

            foreach (Property property in properties)
            {
                ArgumentNullException.ThrowIfNull(property, nameof(properties));

                if (!this.byName.TryAdd(property.Name, property))
                {
                    throw new ArgumentException($"There is more than one property named '{property.Name}'", nameof(properties));
                }

                this.properties.Add(property);
            }

            this.rules = rules.Select(r => r.Clone()).ToList();

            foreach (PropertyCollectionRule rule in this.rules)
            {
                rule.Initialize(this);
            }

            foreach (Property property in this.properties)
            {
                property.ValueChanged += OnPropertyValueChanged;
            }
        }

        public static PropertyCollection CreateEmpty()
        {
            return new PropertyCollection(Array.Empty<Property>());
        }

        public int Count => this.properties.Count;

        public IEnumerable<Property> Properties => this.properties;

        public IEnumerable<string> PropertyNames => this.properties.Select(p => p.Name);

        public IEnumerable<PropertyCollectionRule> Rules => this.rules;

        /// <summary>
        /// The property with this name (a string, or an enum value standing for its name); an
        /// unknown name throws KeyNotFoundException.
        /// </summary>
        public Property this[object propertyName]
        {
            get
            {
                ArgumentNullException.ThrowIfNull(propertyName);

                string name = propertyName as string ?? propertyName.ToString()!;

                if (this.byName.TryGetValue(name, out Property? property))
                {
                    return property;
                }

                throw new KeyNotFoundException($"There is no property named '{name}'");
            }
        }

        /// <summary>
        /// The property with this name, or null when there is none (stored settings may name
        /// properties that no longer exist).
        /// </summary>
        public Property? this[string propertyName]
        {
            get
            {
                ArgumentNullException.ThrowIfNull(propertyName);
                return this.byName.TryGetValue(propertyName, out Property? property) ? property : null;
            }
        }

        public T GetProperty<T>(object propertyName)
            where T : Property
        {
            return (T)this[propertyName];
        }

        public bool Contains(object propertyName)
        {
            return this.byName.ContainsKey(propertyName as string ?? propertyName.ToString()!);
        }

        /// <summary>
        /// A deep copy: each property is cloned (with its current value and read-only flag) and the
        /// rules are bound to the copies.
        /// </summary>
        public PropertyCollection Clone()
        {
            return new PropertyCollection(this.properties.Select(p => p.Clone()), this.rules);
        }

        object ICloneable.Clone() => Clone();

        /// <summary>
        /// Copies the value of every property of source whose name and value type match one here.
        /// Read-only properties here take the value too.
        /// </summary>
        public void CopyCompatibleValuesFrom(PropertyCollection source)
        {
            ArgumentNullException.ThrowIfNull(source);

            foreach (Property sourceProperty in source.properties)
            {
                if (this.byName.TryGetValue(sourceProperty.Name, out Property? target) &&
                    target.ValueType == sourceProperty.ValueType &&
                    target.IsValueValid(sourceProperty.Value))
                {
                    using (target.InternalUseAsWritable())
                    {
                        target.Value = sourceProperty.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Until the returned scope is disposed, adding an event handler to any property of this
        /// collection throws InvalidOperationException, so code given the collection for a while
        /// (for example an effect building its dialog) cannot stay hooked to it afterwards.
        /// </summary>
        public IDisposable BeginEventAddMoratorium()
        {
            foreach (Property property in this.properties)
            {
                property.EnterEventAddMoratorium();
            }

            return new EventAddMoratoriumScope(this);
        }

        private sealed class EventAddMoratoriumScope
            : IDisposable
        {
            private PropertyCollection? owner;

            public EventAddMoratoriumScope(PropertyCollection owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                PropertyCollection? owner = this.owner;
                this.owner = null;

                if (owner is not null)
                {
                    foreach (Property property in owner.properties)
                    {
                        property.ExitEventAddMoratorium();
                    }
                }
            }
        }

        private void OnPropertyValueChanged(object? sender, EventArgs e)
        {
            if (sender is Property property)
            {
                foreach (PropertyCollectionRule rule in this.rules)
                {
                    rule.OnPropertyValueChanged(property);
                }
            }
        }

        public IEnumerator<Property> GetEnumerator() => this.properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
