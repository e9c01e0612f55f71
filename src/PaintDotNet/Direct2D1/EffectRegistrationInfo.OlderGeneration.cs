/*
 * Bundles everything needed to register an effect: its ID, implementation factory, descriptive
 * strings, input description, property list and property marshaler. The constructor checks the
 * strings, the property list and the marshaler, then stores them for read-only access. ToString
 * renders the metadata as indented XML. An Effect root holds four string Property elements, then
 * an Inputs element, then one Property element for each effect property. The ID, factory and
 * marshaler are kept but do not appear in that XML.
 */
#nullable enable

using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using static PaintDotNet.Diagnostics.ValidationExtensions;

namespace PaintDotNet.Direct2D1
{
    public sealed class EffectRegistrationInfo
    {
        private readonly EffectID effectID;
        private readonly EffectImplFactory factory;
        private readonly string displayName;
        private readonly string author;
        private readonly string category;
        private readonly string description;
        private readonly EffectInputsDefinition? inputs;
        private readonly IReadOnlyList<EffectPropertyDefinition> properties;
        private readonly IEffectImplPropertyMarshaler propertyMarshaler;

        public EffectID EffectID => this.effectID;
        public EffectImplFactory Factory => this.factory;
        public string DisplayName => this.displayName;
        public string Author => this.author;
        public string Category => this.category;
        public string Description => this.description;
        public EffectInputsDefinition? Inputs => this.inputs;
        public IReadOnlyList<EffectPropertyDefinition> Properties => this.properties;
        public IEffectImplPropertyMarshaler PropertyMarshaler => this.propertyMarshaler;

        /// <summary>
        /// Only null is rejected for the strings, so empty display name, author, category or
        /// description are accepted. Factory and inputs are not checked, and inputs may be omitted.
        /// </summary>
        internal EffectRegistrationInfo(
            EffectID effectID,
            EffectImplFactory factory,
            string displayName,
            string author,
            string category,
            string description,
            [Optional] EffectInputsDefinition inputs,
            IEnumerable<EffectPropertyDefinition> properties,
            IEffectImplPropertyMarshaler propertyMarshaler)
        {
            Validate.Begin()
                .IsNotNull(displayName, nameof(displayName))
                .IsNotNull(author, nameof(author))
                .IsNotNull(category, nameof(category))
                .IsNotNull(description, nameof(description))
                .IsNotNull(properties, nameof(properties))
                .IsNotNull(propertyMarshaler, nameof(propertyMarshaler))
                .Check();

            this.effectID = effectID;
            this.factory = factory;
            this.displayName = displayName;
            this.author = author;
            this.category = category;
            this.description = description;
            this.inputs = inputs;
            // Properties is exposed as a ReadOnlyCollection over the array that ToArrayEx returns,
            // so callers cannot add or remove entries through it.
            this.properties = new ReadOnlyCollection<EffectPropertyDefinition>(properties.ToArrayEx());
            this.propertyMarshaler = propertyMarshaler;
        }

        /// <summary>
        /// Output shape, abbreviated: an Effect element containing Property elements named
        /// DisplayName, Author, Category and Description, then Inputs, then the per-property
        /// elements.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            var xws = new XmlWriterSettings
            {
                Indent = true
            };

            // The writer must be disposed before sb.ToString() is called, because disposal flushes
            // buffered output into the StringBuilder; reading sb inside the using block could
            // return truncated XML.
            using (var xmlWriter = XmlWriter.Create(sb, xws))
            {
                xmlWriter.WriteStartElement("Effect");

                WriteXmlProperty(xmlWriter, "DisplayName", this.displayName);
                WriteXmlProperty(xmlWriter, "Author", this.author);
                WriteXmlProperty(xmlWriter, "Category", this.category);
                WriteXmlProperty(xmlWriter, "Description", this.description);
                WriteXmlInputs(xmlWriter, this.inputs);
                WriteXmlProperties(xmlWriter, this.properties);

                xmlWriter.WriteEndElement();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one self-closing string property, for example Property name="Author"
        /// type="string" value="..." as attributes.
        /// </summary>
        private static void WriteXmlProperty(XmlWriter xmlWriter, string name, string value)
        {
            xmlWriter.WriteStartElement("Property");
            xmlWriter.WriteAttributeString("name", name);
            xmlWriter.WriteAttributeString("type", "string");
            xmlWriter.WriteAttributeString("value", value);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// The Inputs element is always written, even when inputs is null, in which case it is
        /// empty. The minimum and maximum attributes appear only for non-null counts.
        /// InvariantCulture keeps digits free of culture formatting, so MinInputs 1 and MaxInputs 2
        /// give minimum="1" maximum="2".
        /// </summary>
        private static void WriteXmlInputs(XmlWriter xmlWriter, EffectInputsDefinition? inputs)
        {
            xmlWriter.WriteStartElement("Inputs");

            if (inputs?.MinInputs is not null)
            {
                xmlWriter.WriteAttributeString("minimum", inputs.MinInputs.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (inputs?.MaxInputs is not null)
            {
                xmlWriter.WriteAttributeString("maximum", inputs.MaxInputs.Value.ToString(CultureInfo.InvariantCulture));
            }

            // Inputs from either EffectInputsDefinition constructor is never null, so this test in
            // practice guards only against a null inputs argument. Each entry becomes an Input
            // element carrying just its name.
            if (inputs?.Inputs is not null)
            {
                foreach (var input in inputs.Inputs)
                {
                    xmlWriter.WriteStartElement("Input");
                    xmlWriter.WriteAttributeString("name", input.Name);
                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();
        }

        private static void WriteXmlProperties(XmlWriter xmlWriter, IEnumerable<EffectPropertyDefinition> properties)
        {
            foreach (var property in properties)
            {
                WriteXmlProperty(xmlWriter, property);
            }
        }

        /// <summary>
        /// The type attribute comes from PropertyTypeUtil.GetXmlTypeString. The display name is
        /// nested as a child string Property named DisplayName rather than written as an attribute,
        /// and that child is emitted only when the display name has non-whitespace text.
        /// </summary>
        private static void WriteXmlProperty(XmlWriter xmlWriter, EffectPropertyDefinition property)
        {
            xmlWriter.WriteStartElement("Property");
            xmlWriter.WriteAttributeString("name", property.Name);
            xmlWriter.WriteAttributeString("type", PropertyTypeUtil.GetXmlTypeString(property.Type));

            if (!string.IsNullOrWhiteSpace(property.DisplayName))
            {
                xmlWriter.WriteStartElement("Property");
                xmlWriter.WriteAttributeString("name", "DisplayName");
                xmlWriter.WriteAttributeString("type", "string");
                xmlWriter.WriteAttributeString("value", property.DisplayName);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        private static string GetPropertyValueString(PropertyType propertyType, object? value)
        {
            if (value is null)
            {
                return "null";
            }

            switch (propertyType)
            {
                case PropertyType.String:
                    return value.ToString()!;

                case PropertyType.Int32:
                    return Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);

                case PropertyType.UInt32:
                    return Convert.ToUInt32(value).ToString(CultureInfo.InvariantCulture);

                case PropertyType.Float:
                    return Convert.ToSingle(value).ToString("G9", CultureInfo.InvariantCulture);

                case PropertyType.Enum:
                    return Convert.ToUInt32((Enum)value).ToString(CultureInfo.InvariantCulture);

                default:
                    throw new NotSupportedException($"PropertyType.{propertyType} is not yet supported");
            }
        }
    }
}
