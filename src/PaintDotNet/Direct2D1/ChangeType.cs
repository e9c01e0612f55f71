namespace PaintDotNet.Direct2D1;

/// <summary>
/// What changed since an effect's last PrepareForRender call. The values are those of
/// D2D1_CHANGE_TYPE, which the effect implementation casts to and from.
/// </summary>
public enum ChangeType
{
    /// <summary>Nothing changed.</summary>
    None = 0,

    /// <summary>The effect's properties changed.</summary>
    Properties = 1,

    /// <summary>The context state changed.</summary>
    Context = 2,

    /// <summary>The effect's transform graph changed (only for effects with a variable input count).</summary>
    Graph = 3
}
