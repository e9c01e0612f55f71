using System;
using System.ComponentModel;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// A reference-counted object that is also a component: it can be sited in a container, and it
/// raises <see cref="Disposed"/> once its last reference is released.
/// </summary>
public abstract class RefTrackedComponent
    : RefTrackedObject,
      IComponent
{
    private ISite? site;

    protected RefTrackedComponent()
    {
    }

    public ISite? Site
    {
        get => this.site;
        set => this.site = value;
    }

    public event EventHandler? Disposed;

    /// <summary>
    /// Derived classes release their resources and then call this, which raises
    /// <see cref="Disposed"/> (on an explicit dispose only) and lets the container forget the
    /// component.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.site?.Container?.Remove(this);
            this.Disposed?.Invoke(this, EventArgs.Empty);
            this.Disposed = null;
        }

        base.Dispose(disposing);
    }
}
