namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Replaces, for one input of a pixel shader, the sampling filter and/or the level-of-detail count
/// that the shader declares; a null part keeps the shader's own.
/// </summary>
public readonly struct InputDescriptionOverride
{
    public InputDescriptionOverride(int inputIndex, TextureFilter? filter, int? levelOfDetailCount)
    {
        this.InputIndex = inputIndex;
        this.Filter = filter;
        this.LevelOfDetailCount = levelOfDetailCount;
    }

    public int InputIndex { get; }

    public TextureFilter? Filter { get; }

    public int? LevelOfDetailCount { get; }
}
