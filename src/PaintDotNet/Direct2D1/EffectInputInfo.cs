/*
 * Holds an effect input's name, rejecting null, empty or whitespace-only names at construction.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

internal sealed class EffectInputInfo
{
    public string Name { get; private set; }

    public EffectInputInfo(string name)
    {
        this.Name = Validate.IsNotNullOrWhiteSpace(name);
    }
}
