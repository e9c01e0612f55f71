using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The property set of an effect the program defines itself. The effect's class ID is the GUID of
/// the derived type, so each custom effect type needs a GUID of its own. Inputs and properties are
/// found by reflection over the public accessor properties: EffectInputAccessor properties are the
/// inputs, EffectPropertyAccessor&lt;T&gt; properties with a non-negative index the properties
/// (the system properties, whose indices are negative as ints, are left out).
/// </summary>
public abstract class CustomEffectProperties
    : DeviceEffectProperties
{
    protected CustomEffectProperties()
    {
    }

    protected sealed override DeviceEffectID ClassID => new(this.GetType().GUID);

    /// <summary>
    /// Makes the implementation object for one instance of the effect.
    /// </summary>
    protected abstract CustomEffectImpl CreateImpl();

    internal CustomEffectImpl CreateImplInternal() => CreateImpl();

    protected internal virtual string GetDisplayName() => string.Empty;
    protected internal virtual string GetAuthor() => string.Empty;
    protected internal virtual string GetCategory() => string.Empty;
    protected internal virtual string GetDescription() => string.Empty;

    /// <summary>
    /// How the effect is registered; a plain effect unless the derived type says otherwise.
    /// </summary>
    protected internal virtual EffectRegistrationType GetRegistrationType() => EffectRegistrationType.Effect;

    /// <summary>
    /// The input count bounds; null takes the number of declared inputs.
    /// </summary>
    protected virtual int? GetMinInputs() => null;
    protected virtual int? GetMaxInputs() => null;

    internal EffectInputsInfo CreateInputsInfo()
    {
        var inputs = new List<(PropertyInfo Property, EffectInputAccessor Accessor)>();

        foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (property.PropertyType == typeof(EffectInputAccessor))
            {
                inputs.Add((property, (EffectInputAccessor)property.GetValue(this)!));
            }
        }

        // After sorting, the indices must be exactly 0..n-1.
        inputs.Sort((a, b) => a.Accessor.Index.CompareTo(b.Accessor.Index));
        for (int i = 0; i < inputs.Count; ++i)
        {
            if (inputs[i].Accessor.Index != i)
            {
                throw new ArgumentException("The input indices are declared wrong. They must start at 0 and be sequential.");
            }
        }

        var infos = new EffectInputInfo[inputs.Count];
        for (int i = 0; i < infos.Length; ++i)
        {
            infos[i] = new EffectInputInfo(inputs[i].Property.Name);
        }

        return new EffectInputsInfo(GetMinInputs() ?? infos.Length, GetMaxInputs() ?? infos.Length, infos);
    }

    internal EffectPropertiesInfo CreatePropertiesInfo()
    {
        var properties = new List<(string Name, IEffectPropertyAccessor Accessor)>();

        foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            Type propertyType = property.PropertyType;
            if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(EffectPropertyAccessor<>))
            {
                var accessor = (IEffectPropertyAccessor)property.GetValue(this)!;
                if (accessor.Index >= 0)
                {
                    properties.Add((property.Name, accessor));
                }
            }
        }

        foreach ((string name, IEffectPropertyAccessor accessor) in GetIndexedPropertyAccessors())
        {
            properties.Add((name, accessor));
        }

        properties.Sort((a, b) => a.Accessor.Index.CompareTo(b.Accessor.Index));
        for (int i = 0; i < properties.Count; ++i)
        {
            if (properties[i].Accessor.Index != i)
            {
                throw new ArgumentException("The property indices are declared wrong. They must start at 0 and be sequential.");
            }
        }

        var infos = new EffectPropertyInfo[properties.Count];
        for (int i = 0; i < infos.Length; ++i)
        {
            var (name, accessor) = properties[i];
            infos[i] = new EffectPropertyInfo(
                name,
                accessor.PropertyType,
                name,
                accessor.ValueSpec,
                accessor.PropertyType == DeviceEffectPropertyType.Enum ? GetEnumFields(accessor.ValueType) : null);
        }

        return new EffectPropertiesInfo(GetDisplayName(), GetAuthor(), GetCategory(), GetDescription(), infos);
    }

    /// <summary>
    /// Properties reached by a method with an index rather than by an accessor property (a pixel
    /// shader's resource textures, say), each with its registration name.
    /// </summary>
    private protected virtual IEnumerable<(string Name, IEffectPropertyAccessor Accessor)> GetIndexedPropertyAccessors() => [];

    private static IEnumerable<EffectPropertyFieldInfo> GetEnumFields(Type enumType)
    {
        // An enum may name one value twice (an older name kept as an alias); each value is one field.
        var seen = new HashSet<int>();
        foreach (object value in Enum.GetValues(enumType))
        {
            if (!seen.Add(Convert.ToInt32(value)))
            {
                continue;
            }

            string name = Enum.GetName(enumType, value)!;
            yield return new EffectPropertyFieldInfo(name, name, Convert.ToInt32(value));
        }
    }
}
