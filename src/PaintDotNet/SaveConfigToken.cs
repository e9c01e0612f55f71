using System;

namespace PaintDotNet;

/// <summary>
/// A classic file type's save settings. This base holds none, for file types that have nothing to
/// configure; derived tokens add their settings and copy them in their copy constructor and Clone.
/// </summary>
[Serializable]
public class SaveConfigToken
    : ICloneable
{
    public SaveConfigToken()
    {
    }

    protected SaveConfigToken(SaveConfigToken copyMe)
    {
    }

    /// <summary>
    /// Throws when a setting is out of its range; the base has nothing to check.
    /// </summary>
    public virtual void Validate()
    {
    }

    public virtual object Clone()
    {
        return new SaveConfigToken(this);
    }
}
