/*
 * Base for renderable drawings that may carry a color context of their own. Render either calls
 * the subclass's OnRender directly or, when the drawing's color context differs from the target's,
 * records OnRender into a command list under the needed context and draws it back through a
 * color-management effect into the original context. Bounds come from the subclass's clip geometry
 * and are cached until the object changes.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media;

internal abstract class Drawing
    : DependencyResource
{
    public static readonly DependencyProperty ColorContextProperty = DependencyProperty.Register(
        nameof(ColorContext),
        typeof(DeviceColorContext),
        typeof(Drawing),
        new PropertyMetadata(
            null));

    /// <summary>
    /// Null until Bounds is first read; OnChanged resets it so a changed drawing recomputes its
    /// clip.
    /// </summary>
    private RectDouble? cachedBounds = null;

    /// <summary>
    /// The bounds of this <see cref="Drawing"/>'s clip.
    /// </summary>
    public RectDouble Bounds
    {
        get
        {
            VerifyAccess();

            if (!this.cachedBounds.HasValue)
            {
                // Builds the whole clip geometry just to read its bounds, so the result is kept
                // for later reads.
                this.cachedBounds = this.GetClip().Bounds;
            }

            return this.cachedBounds.Value;
        }
    }

    protected abstract void OnRender(IDrawingContext dc);

    protected abstract Geometry CreateClip();

    protected Drawing()
    {
    }

    private UninitializedDeviceEffect<ColorManagementEffect>? colorMgmtEffect = null;

    public DeviceColorContext? ColorContext
    {
        get => (DeviceColorContext?)GetValue(ColorContextProperty);
        set => SetValue(ColorContextProperty, value);
    }

    internal void Render(IDrawingContext dc)
    {
        // Without a color context of its own, the drawing renders in whatever context the target
        // already uses.
        if (this.ColorContext is not DeviceColorContext expectedColorContext)
        {
            this.OnRender(dc);
        }
        else
        {
            using IDeviceColorContext? originalColorContext = dc.GetColorContext();
            // The target reports no context, so there is nothing to convert into and rendering
            // goes direct.
            if (originalColorContext is null)
            {
                this.OnRender(dc);
            }
            else
            {
                IDeviceColorContext neededColorContext = dc.GetCachedOrCreateResource(expectedColorContext);

                // Matching contexts need no conversion, which skips the command list and the
                // effect.
                if (neededColorContext.IsDefinitelyEqualTo(originalColorContext))
                {
                    this.OnRender(dc);
                }
                else
                {
                    // Switched before recording so OnRender draws under the drawing's own context.
                    dc.SetColorContext(neededColorContext);

                    using (ICommandList cl = dc.CreateCommandList())
                    {
                        // Recording uses an identity transform; the target's existing transform,
                        // restored when this scope ends, applies when the command list is drawn as
                        // an image below.
                        using (PushTransformScope ptScope = dc.UseTransform(Matrix3x2Float.Identity, MatrixMultiplyOrder.Replace))
                        using (cl.UseBeginDraw(dc))
                        {
                            dc.Clear(null);
                            this.OnRender(dc);
                        }

                        // Restore the target's context so the effect output lands in it.
                        dc.SetColorContext(originalColorContext);

                        // A frozen description created once per drawing; the target context then
                        // gets or creates the live effect from it.
                        this.colorMgmtEffect ??= new UninitializedDeviceEffect<ColorManagementEffect>().EnsureFrozen();
                        ColorManagementEffect colorMgmtEffect = dc.GetCachedOrCreateResource<ColorManagementEffect>(this.colorMgmtEffect);
                        // The effect converts the recorded content from the drawing's context to
                        // the target's.
                        colorMgmtEffect.Properties.Source.Set(cl, true);
                        colorMgmtEffect.Properties.SourceColorContext.SetValue(neededColorContext);
                        colorMgmtEffect.Properties.DestinationColorContext.SetValue(originalColorContext);

                        dc.DrawImage(
                            colorMgmtEffect,
                            null,
                            null,
                            InterpolationMode.Linear,
                            CompositeMode.SourceOver);
                    }
                }
            }
        }
    }

    protected internal Geometry GetClip()
    {
        VerifyAccess();
        return this.CreateClip();
    }

    /// <summary>
    /// Any change may alter the clip, so the cached bounds are dropped before the change is passed
    /// on.
    /// </summary>
    protected override void OnChanged()
    {
        this.cachedBounds = null;

        base.OnChanged();
    }
}
