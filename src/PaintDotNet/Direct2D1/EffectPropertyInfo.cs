using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// One property of a custom effect as it is registered: its name, type and display name, the
/// default/min/max it declares, and, for an enum property, its named fields.
/// </summary>
internal sealed class EffectPropertyInfo
{
    public string Name { get; }

    public DeviceEffectPropertyType Type { get; }

    public string DisplayName { get; }

    public EffectPropertyValueSpec? ValueSpec { get; }

    public IReadOnlyList<EffectPropertyFieldInfo> Fields { get; }

    public EffectPropertyInfo(
        string name,
        DeviceEffectPropertyType type,
        string displayName,
        EffectPropertyValueSpec? valueSpec = null,
        IEnumerable<EffectPropertyFieldInfo>? fields = null)
    {
        this.Name = Validate.IsNotNullOrWhiteSpace(name);
        this.Type = type;
        this.DisplayName = displayName ?? string.Empty;
        this.ValueSpec = valueSpec;
        this.Fields = (fields ?? []).AsOrToImmutableArray();
    }
}

/// <summary>
/// One named value of an enum property.
/// </summary>
internal sealed class EffectPropertyFieldInfo
{
    public string Name { get; }

    public string DisplayName { get; }

    public int Index { get; }

    public EffectPropertyFieldInfo(string name, string displayName, int index)
    {
        this.Name = Validate.IsNotNullOrWhiteSpace(name);
        this.DisplayName = displayName ?? name;
        this.Index = index;
    }
}
