namespace PaintDotNet.Runtime;

/// <summary>
/// A cache or pool that can give memory back when asked; each decides from the
/// <see cref="TrimMode"/> how much of what it holds to release.
/// </summary>
public interface ITrimmable
{
    void Trim(TrimMode trimMode);
}
