namespace PaintDotNet;

/// <summary>
/// A strongly-typed version of <see cref="PluginSupportInfoAttribute"/>. It is
/// important for T to be immutable as it will be instantiated for each use.
/// </summary>
/// <typeparam name="T">The class that implements IPluginSupportInfo.</typeparam>
public sealed class PluginSupportInfoAttribute<T>
    : PluginSupportInfoAttribute
        where T : IPluginSupportInfo, new()
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PluginSupportInfoAttribute{T}"/> class.
    /// </summary>
    public PluginSupportInfoAttribute()
        : base(typeof(T))
    {
    }
}
