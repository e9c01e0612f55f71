using PaintDotNet.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools;

/// <summary>
/// The changes of a transacted tool, with the drawing settings they were made with (the values of
/// the tool's settings when the drawing began, by setting path), so that changing a setting later
/// does not reach them. Two changes are equal when their settings and their own state are
/// (OnEqualsT); each tool's changes add their own state.
/// </summary>
[Serializable]
internal abstract class TransactedToolChanges<TDerived, TTool>
    : TransactedToolChanges
    where TDerived : TransactedToolChanges<TDerived, TTool>
{
    private readonly IReadOnlyDictionary<string, object> drawingSettingsValues;

    protected TransactedToolChanges(IEnumerable<KeyValuePair<string, object>> drawingSettingsValues)
    {
        ArgumentNullException.ThrowIfNull(drawingSettingsValues);
        this.drawingSettingsValues = drawingSettingsValues.ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.Ordinal);
    }

    public IReadOnlyDictionary<string, object> DrawingSettingsValues => this.drawingSettingsValues;

    /// <summary>
    /// The value the setting had when the changes were made; KeyNotFoundException when the tool
    /// did not list the setting among its drawing settings.
    /// </summary>
    public T GetDrawingSettingValue<T>(Setting<T> setting)
    {
        ArgumentNullException.ThrowIfNull(setting);
        return (T)this.drawingSettingsValues[setting.Path];
    }

    protected sealed override bool OnEquals(ReferenceValue other)
    {
        var otherT = (TDerived)other;
        return DrawingSettingsUtil.AreDrawingSettingsEqual(this.drawingSettingsValues!, otherT.drawingSettingsValues!)
            && OnEqualsT(otherT);
    }

    protected sealed override int OnGetHashCode()
    {
        return HashCode.Combine(DrawingSettingsUtil.GetHashCode(this.drawingSettingsValues!), OnGetHashCodeT());
    }

    /// <summary>
    /// Compares the state of the derived changes; the drawing settings are compared already.
    /// </summary>
    protected virtual bool OnEqualsT(TDerived other) => true;

    protected virtual int OnGetHashCodeT() => 0;
}
