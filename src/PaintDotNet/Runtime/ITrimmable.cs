namespace PaintDotNet.Runtime;

/// <summary>
/// An object that holds memory it can give back on request (caches, pools). Registered with
/// <see cref="CleanupManager"/>, it is asked to trim when memory runs short or after a full
/// collection; each object decides which <see cref="TrimMode"/>s it acts on.
/// </summary>
public interface ITrimmable
{
    void Trim(TrimMode trimMode);
}
