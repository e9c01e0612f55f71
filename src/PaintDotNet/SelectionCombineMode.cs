namespace PaintDotNet;

/// <summary>
/// Defines Values for Constructing a New Selection
/// </summary>
internal enum SelectionCombineMode
{
    /// <summary>
    /// The New Region Replaces the Old Selection
    /// </summary>
    Replace,

    /// <summary>
    /// The New Region is Added to the Old Selection
    /// </summary>
    Union,

    /// <summary>
    /// The New Region is Subtracted from the Old Selection
    /// </summary>
    Exclude,

    /// <summary>
    /// The New Selection is the Intersection of the New and Old Regions
    /// </summary>
    Intersect,

    /// <summary>
    /// The New Selection is the Exclusive or of the New and Old Regions
    /// </summary>
    Xor
}
