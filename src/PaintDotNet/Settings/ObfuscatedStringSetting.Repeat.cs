using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings;

internal sealed class ObfuscatedStringSetting
    : Setting<string>
{
    public bool AllowEmptyOrWhiteSpace { get; }

    public ObfuscatedStringSetting(
        string path,
        SettingScope scope,
        string defaultValue,
        bool allowEmptyOrWhiteSpace = true)
    : base(
        path,
        scope,
        defaultValue,
        ObfuscatedStringSettingConverter.Instance)
    {
        AllowEmptyOrWhiteSpace = allowEmptyOrWhiteSpace;
    }

    protected override bool OnValidateValueT(string potentialValue)
    {
        // With allowEmptyOrWhiteSpace false, "" or "   " is rejected here; otherwise the base rule
        // alone decides.
        if (!AllowEmptyOrWhiteSpace && string.IsNullOrWhiteSpace(potentialValue))
        {
            return false;
        }

        return base.OnValidateValueT(potentialValue);
    }

    protected override Setting OnClone()
    {
        // AllowEmptyOrWhiteSpace is passed on so the clone validates exactly as this setting does.
        return new ObfuscatedStringSetting(Path, Scope, DefaultValue, AllowEmptyOrWhiteSpace);
    }
}
