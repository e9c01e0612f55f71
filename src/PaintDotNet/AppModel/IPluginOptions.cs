namespace PaintDotNet.AppModel;

/// <summary>
/// The options a plugin (an effect or a file type) is made with. Once frozen they cannot be
/// changed; a clone has the same type and the same values.
/// </summary>
public interface IPluginOptions
{
    internal bool IsFrozen { get; }

    internal void Freeze();

    internal PluginOptions Clone();
}
