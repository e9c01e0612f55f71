namespace PaintDotNet.Direct2D1;

/// <summary>
/// What changed since an effect last rendered, as passed to its PrepareForRender. The values
/// equal Direct2D's D2D1_CHANGE_TYPE, so the two convert by a cast.
/// </summary>
public enum ChangeType
{
    /// <summary>Nothing changed.</summary>
    None = 0,
    /// <summary>The effect's properties changed.</summary>
    Properties = 1,
    /// <summary>The context (for example the DPI) changed.</summary>
    Context = 2,
    /// <summary>The effect's transform graph changed, as when an input was added or removed.</summary>
    Graph = 3
}
