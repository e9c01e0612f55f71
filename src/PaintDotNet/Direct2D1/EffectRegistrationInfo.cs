/*
 * Builds the registration XML for a Direct2D custom effect from data held in readonly fields, and
 * caches the result after the first request. GetRegistrationXml builds the string lazily through
 * CreateRegistrationXml. That method writes an Effect root element, adds the Analysis type
 * attribute when needed, then emits four string metadata properties, an Inputs block and one
 * Property element per effect property. A single set of names seen so far is shared by the
 * metadata and the effect properties, so a repeated name throws rather than producing conflicting
 * XML.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// All state is fixed at construction except the cached XML string, so a built string always
/// matches the fields it came from.
/// </summary>
internal sealed class EffectRegistrationInfo
{
    public DeviceEffectID EffectID => this.effectID;

    public EffectRegistrationType RegistrationType => this.registrationType;

    public DeviceEffectImplFactory Factory => this.factory;

    public EffectInputsInfo Inputs => this.inputs;

    public EffectPropertiesInfo Properties => this.properties;

    public IDeviceEffectPropertyMarshaler PropertyMarshaler => this.propertyMarshaler;

    internal EffectRegistrationInfo(
        in DeviceEffectID effectID,
        EffectRegistrationType registrationType,
        DeviceEffectImplFactory factory,
        EffectInputsInfo inputs,
        EffectPropertiesInfo properties,
        IDeviceEffectPropertyMarshaler propertyMarshaler)
    {
        this.effectID = effectID;
        this.registrationType = registrationType;
        this.factory = factory;
        this.inputs = inputs;
        this.properties = properties;
        this.propertyMarshaler = propertyMarshaler;
    }

    private readonly DeviceEffectID effectID;
    private readonly EffectRegistrationType registrationType;
    private readonly DeviceEffectImplFactory factory;
    private readonly EffectInputsInfo inputs;
    private readonly EffectPropertiesInfo properties;
    private readonly IDeviceEffectPropertyMarshaler propertyMarshaler;
    /// <summary>
    /// Null until the first GetRegistrationXml call, then holds the string from
    /// CreateRegistrationXml.
    /// </summary>
    private string? registrationXml;

    public string GetRegistrationXml()
    {
        // The XML is built only on the first call, and later calls return the same string.
        this.registrationXml ??= CreateRegistrationXml();
        return this.registrationXml;
    }

    private string CreateRegistrationXml()
    {
        // The event name is interpolated only while tracing is on, so the display-name formatting
        // costs nothing otherwise.
        using var scope = Systrace.BeginEvent(Systrace.IsTracing ? $"CreateRegistrationXml('{this.properties.DisplayName}')" : string.Empty);

        var stringBuilder = new StringBuilder();

        var xmlWriterSettings = new XmlWriterSettings() { Indent = true };
        using (var xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
        {
            xmlWriter.WriteStartElement("Effect");
            // Only the Analysis registration type adds a type attribute to the root element.
            if (this.registrationType == EffectRegistrationType.Analysis)
            {
                xmlWriter.WriteAttributeString("type", "Analysis");
            }

            // Comparison is ordinal, so names that differ only in case, such as "Author" and
            // "author", count as distinct.
            var propertyNamesSoFar = new HashSet<string>(StringComparer.Ordinal);

            // These four metadata names go into the set first, so a later effect property named,
            // for example, "Category" throws ArgumentException from the other WriteXmlProperty
            // overload.
            WriteXmlProperty(xmlWriter, "DisplayName", this.properties.DisplayName, propertyNamesSoFar);
            WriteXmlProperty(xmlWriter, "Author", this.properties.Author, propertyNamesSoFar);
            WriteXmlProperty(xmlWriter, "Category", this.properties.Category, propertyNamesSoFar);
            WriteXmlProperty(xmlWriter, "Description", this.properties.Description, propertyNamesSoFar);

            WriteXmlInputs(xmlWriter, this.inputs);
            WriteXmlProperties(xmlWriter, this.properties, propertyNamesSoFar);

            xmlWriter.WriteEndElement(); // End effect XML
        }

        return stringBuilder.ToString();
    }

    private static void WriteXmlProperty(XmlWriter xmlWriter, string name, string value, ISet<string> propertyNamesSoFar)
    {
        // Add returns false for a name already written, which makes a repeated metadata name throw
        // InvalidOperationException before anything is emitted.
        if (!propertyNamesSoFar.Add(name))
        {
            throw new InvalidOperationException("Duplicate property name: " + name);
        }

        xmlWriter.WriteStartElement("Property"); // Start property
        xmlWriter.WriteAttributeString("name", name);
        xmlWriter.WriteAttributeString("type", "string");
        xmlWriter.WriteAttributeString("value", value);
        xmlWriter.WriteEndElement(); // End property
    }

    private static void WriteXmlProperties(XmlWriter xmlWriter, EffectPropertiesInfo properties, ISet<string> propertyNamesSoFar)
    {
        foreach (var effectPropInfo in properties)
        {
            WriteXmlProperty(xmlWriter, effectPropInfo, propertyNamesSoFar);
        }
    }

    /// <summary>
    /// Writes one effect property as a Property element whose nested Property children carry
    /// DisplayName, Default, Min and Max, followed by any Fields.
    /// </summary>
    private static void WriteXmlProperty(XmlWriter xmlWriter, EffectPropertyInfo property, ISet<string> propertyNamesSoFar)
    {
        if (!propertyNamesSoFar.Add(property.Name))
        {
            throw new ArgumentException("Duplicate property name: " + property.Name);
        }

        xmlWriter.WriteStartElement("Property"); // Start property
        xmlWriter.WriteAttributeString("name", property.Name);
        // Computed once so that the Default, Min and Max children carry the same type as their
        // parent.
        string propTypeString = EffectPropertyUtil.GetXmlTypeString(property.Type);
        xmlWriter.WriteAttributeString("type", propTypeString);

        // A null, empty or whitespace-only display name writes no DisplayName child.
        if (!string.IsNullOrWhiteSpace(property.DisplayName))
        {
            xmlWriter.WriteStartElement("Property"); // Start display name
            xmlWriter.WriteAttributeString("name", "DisplayName");
            xmlWriter.WriteAttributeString("type", "string");
            xmlWriter.WriteAttributeString("value", property.DisplayName);
            xmlWriter.WriteEndElement(); // End displayName
        }

        var valueSpec = property.ValueSpec;

        // A missing ValueSpec or default skips this block, and a default that TryGetXmlValueString
        // cannot format (returns null) is omitted without an error.
        if (valueSpec?.DefaultValue is not null)
        {
            var defaultValueString = EffectPropertyUtil.TryGetXmlValueString(valueSpec.DefaultValue);

            if (defaultValueString is not null)
            {
                xmlWriter.WriteStartElement("Property"); // Start Default
                xmlWriter.WriteAttributeString("name", "Default");
                xmlWriter.WriteAttributeString("type", propTypeString);
                xmlWriter.WriteAttributeString("value", defaultValueString);
                xmlWriter.WriteEndElement(); // End Default
            }
        }

        // Min and Max are handled independently, so a property may get only one of the two bounds.
        if (valueSpec?.MinValue is not null)
        {
            var minValueString = EffectPropertyUtil.TryGetXmlValueString(valueSpec.MinValue);

            if (minValueString is not null)
            {
                xmlWriter.WriteStartElement("Property"); // Start Min
                xmlWriter.WriteAttributeString("name", "Min");
                xmlWriter.WriteAttributeString("type", propTypeString);
                xmlWriter.WriteAttributeString("value", minValueString);
                xmlWriter.WriteEndElement(); // End Min
            }
        }

        if (valueSpec?.MaxValue is not null)
        {
            var maxValueString = EffectPropertyUtil.TryGetXmlValueString(valueSpec.MaxValue);

            if (maxValueString is not null)
            {
                xmlWriter.WriteStartElement("Property"); // Start Max
                xmlWriter.WriteAttributeString("name", "Max");
                xmlWriter.WriteAttributeString("type", propTypeString);
                xmlWriter.WriteAttributeString("value", maxValueString);
                xmlWriter.WriteEndElement(); // End Max
            }
        }

        if (property.Fields.Count > 0)
        {
            // This case applies only when no explicit default exists. For example, fields with
            // indices 2 and 5 give a Default value of "2". When an explicit default exists but
            // could not be formatted, no Default child is written at all.
            if (property.ValueSpec?.DefaultValue is null)
            {
                xmlWriter.WriteStartElement("Property"); // Start Default
                xmlWriter.WriteAttributeString("name", "Default");
                xmlWriter.WriteAttributeString("type", "enum");
                xmlWriter.WriteAttributeString("value", property.Fields[0].Index.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement(); // End Default
            }

            xmlWriter.WriteStartElement("Fields"); // Start fields

            foreach (var fieldSpec in property.Fields)
            {
                xmlWriter.WriteStartElement("Field"); // Start field
                xmlWriter.WriteAttributeString("name", fieldSpec.Name);
                xmlWriter.WriteAttributeString("displayname", fieldSpec.DisplayName);
                // Indices use the invariant culture so that the same number always produces the
                // same digits in the XML.
                xmlWriter.WriteAttributeString("index", fieldSpec.Index.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement(); // End field
            }

            xmlWriter.WriteEndElement(); // End fields
        }

        xmlWriter.WriteEndElement(); // End property
    }

    private static void WriteXmlInputs(XmlWriter xmlWriter, EffectInputsInfo inputs)
    {
        xmlWriter.WriteStartElement("Inputs");

        // A missing bound becomes -1, so it counts as neither zero nor positive in the checks
        // below.
        var minInputs = inputs.MinInputs ?? -1;
        var maxInputs = inputs.MaxInputs ?? -1;

        // The attributes are skipped only when both bounds are exactly 0. Even when they are
        // written, each attribute appears only if its bound has a value.
        if (minInputs != 0 || maxInputs != 0)
        {
            if (inputs.MinInputs.HasValue)
            {
                xmlWriter.WriteAttributeString("minimum", inputs.MinInputs.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (inputs.MaxInputs.HasValue)
            {
                xmlWriter.WriteAttributeString("maximum", inputs.MaxInputs.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        // It's important to write at least one input if that's the min or max specified by the effect,
        // so that effects are consistent in terms of their input count between consecutive "loads"
        // of their XML description
        if (minInputs > 0 || maxInputs > 0)
        {
            // The input count is the largest of 1, minInputs and the number of named inputs, and
            // the maximum never caps it. For example, Min 3 with one named input gives three
            // inputs. With Min unset, Max 2 and no named inputs, the count is max(1, max(-1, 0)) =
            // 1.
            int numberOfInputsToRegister = Math.Max(1, Math.Max(minInputs, inputs.Count));

            for (int i = 0; i < numberOfInputsToRegister; ++i)
            {
                string inputName;
                if (inputs.Count > 0 && i < inputs.Count)
                {
                    inputName = inputs[i].Name;
                }
                else
                {
                    // Generated names use the zero-based position, so after one named input the
                    // next ones become "Input1" and "Input2".
                    inputName = "Input" + i.ToString(CultureInfo.InvariantCulture);
                }

                xmlWriter.WriteStartElement("Input");
                xmlWriter.WriteAttributeString("name", inputName);
                xmlWriter.WriteEndElement();
            }
        }

        xmlWriter.WriteEndElement(); // </Inputs>
    }
}
