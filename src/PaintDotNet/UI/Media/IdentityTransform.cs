/*
 * Represents the transform that leaves every point unchanged, with a shared frozen instance for
 * reuse.
 */
using System.Windows;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

public sealed class IdentityTransform : Transform
{
    private static readonly IdentityTransform instance = new IdentityTransform().EnsureFrozen();

    public static Transform Instance
    {
        get
        {
            // Falls back to a new frozen instance if the static field is still null, as when it is
            // read during the type's own static initialization.
            return instance ?? new IdentityTransform().EnsureFrozen();
        }
    }

    public IdentityTransform()
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new IdentityTransform();
    }

    public override bool HasInverse
    {
        get
        {
            return true;
        }
    }

    public override Transform Inverse
    {
        get
        {
            // The identity is its own inverse.
            return this;
        }
    }

    public override bool IsIdentity
    {
        get
        {
            return true;
        }
    }

    public override Matrix3x2Double Value
    {
        get
        {
            return Matrix3x2Double.Identity;
        }
    }
}
