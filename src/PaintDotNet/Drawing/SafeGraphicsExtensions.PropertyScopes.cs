/*
 * Wraps System.Drawing Graphics calls so that each can be attempted through a uniform shape and
 * report a Result, rather than the caller calling Graphics directly. Each public Try method packs
 * its arguments into a small readonly action struct and hands it to TryInvoke. Each TryUse method
 * pairs ClipAccessor with such an action and passes both to TrySaveRestoreDisposePropertyValue,
 * which yields an IDisposable. The two scope structs share one protocol: read the property's
 * current value first, then apply the change, and on Dispose write the saved value back only if
 * the change succeeded and no restore has run yet. The accessor structs expose single Graphics
 * properties through Get and Set, so the scopes and SetPropertyAction can work on any of them
 * generically.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Functional;

namespace PaintDotNet.Drawing;

// These extensions make side effect-y methods on Graphics return a Result.

/// <summary>
/// Holds extensions to <see cref="Graphics"/> that make side-effect-y methods return a result.
/// </summary>
internal static partial class SafeGraphicsExtensions
{
    /// <inheritdoc cref="Graphics.Clip"/>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        RectangleF rect)
    {
        // Passing ClipAccessor makes Clip the property that is saved and restored, and
        // SetClip5Action carries only the rectangle, so no CombineMode is supplied here. Region is
        // a class that implements IDisposable, which meets the class, IDisposable constraint that
        // the save-restore-dispose scope places on its value type.
        return TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip5Action>(
            new ClipAccessor(),
            graphics,
            new SetClip5Action(graphics, rect));
    }

    #region SetClip overloads

    /// <inheritdoc cref="Graphics.SetClip(RectangleF,CombineMode)"/>
    public static Result TrySetClip(
        this Graphics graphics,
        RectangleF rect,
        CombineMode combineMode)
    {
        // The action is built as a stack value and given to TryInvoke, so the caller receives a
        // Result for the SetClip call instead of making the Graphics call itself.
        return TryInvoke(new SetClip6Action(graphics, rect, combineMode));
    }

    /// <inheritdoc cref="Graphics.SetClip(RectangleF,CombineMode)"/>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        RectangleF rect,
        CombineMode combineMode)
    {
        // The CombineMode decides how rect merges with the current clip. For example, Intersect
        // with a current clip of (0,0,100,100) and rect (50,50,100,100) leaves (50,50,50,50),
        // while (0,0,100,100) is the value saved for writing back on disposal.
        return TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip6Action>(
            new ClipAccessor(),
            graphics,
            new SetClip6Action(graphics, rect, combineMode));
    }

    /// <inheritdoc cref="Graphics.SetClip(GraphicsPath)"/>
    public static Result TrySetClip(
        this Graphics graphics,
        GraphicsPath path)
    {
        // The path stays owned by the caller, and nothing in this method disposes it.
        return TryInvoke(new SetClip7Action(graphics, path));
    }

    /// <inheritdoc cref="Graphics.SetClip(GraphicsPath)"/>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        GraphicsPath path)
    {
        // This is the same save-and-restore pairing as the rectangle overloads, with the path's
        // own outline as the new clip.
        return TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip7Action>(
            new ClipAccessor(),
            graphics,
            new SetClip7Action(graphics, path));
    }

    /// <inheritdoc cref="Graphics.SetClip(GraphicsPath,CombineMode)"/>
    public static Result TrySetClip(
        this Graphics graphics,
        GraphicsPath path,
        CombineMode combineMode)
    {
        // The path overload with an explicit CombineMode lets the path be unioned, intersected,
        // excluded and so on against the existing clip instead of replacing it.
        return TryInvoke(new SetClip8Action(graphics, path, combineMode));
    }

    /// <inheritdoc cref="Graphics.SetClip(GraphicsPath,CombineMode)"/>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        GraphicsPath path,
        CombineMode combineMode)
    {
        // Only the clip is saved, so any change the combine makes is undone by writing back the
        // saved Region and not by reversing the combine step.
        return TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip8Action>(
            new ClipAccessor(),
            graphics,
            new SetClip8Action(graphics, path, combineMode));
    }

    /// <inheritdoc cref="Graphics.SetClip(Region,CombineMode)"/>
    public static Result TrySetClip(
        this Graphics graphics,
        Region region,
        CombineMode combineMode)
    {
        // The region argument is passed along unchanged and is not disposed here, so the caller
        // keeps ownership.
        return TryInvoke(new SetClip9Action(graphics, region, combineMode));
    }

    /// <inheritdoc cref="Graphics.SetClip(Region,CombineMode)"/>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        Region region,
        CombineMode combineMode)
    {
        // Two Region objects are involved here: the caller's region argument and the saved old
        // clip. The saved one belongs to the scope, whose Dispose frees its oldValue, while region
        // stays with the caller.
        return TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip9Action>(
            new ClipAccessor(),
            graphics,
            new SetClip9Action(graphics, region, combineMode));
    }
    #endregion

    #region TranslateClip overloads

    /// <inheritdoc cref="Graphics.TranslateClip(float,float)"/>
    public static Result TryTranslateClip(
        this Graphics graphics,
        float dx,
        float dy)
    {
        // Float offsets shift the clip region by dx and dy in world units and leave the transform
        // unchanged. For example, a clip of (0,0,10,10) with dx 5 and dy -2 becomes (5,-2,10,10).
        return TryInvoke(new TranslateClip1Action(graphics, dx, dy));
    }

    /// <inheritdoc cref="Graphics.TranslateClip(int,int)"/>
    public static Result TryTranslateClip(
        this Graphics graphics,
        int dx,
        int dy)
    {
        // This integer overload performs the same shift. Its separate action struct keeps dx and
        // dy as ints, so the int overload of TranslateClip is the one invoked.
        return TryInvoke(new TranslateClip2Action(graphics, dx, dy));
    }
    #endregion

    #region TranslateTransform overloads

    /// <inheritdoc cref="Graphics.TranslateTransform(float,float)"/>
    public static Result TryTranslateTransform(
        this Graphics graphics,
        float dx,
        float dy)
    {
        // Without a MatrixOrder, Graphics prepends the translation to the world transform. So with
        // an identity transform, a later drawing at (0,0) lands at (dx,dy).
        return TryInvoke(new TranslateTransform1Action(graphics, dx, dy));
    }

    /// <inheritdoc cref="Graphics.TranslateTransform(float,float,MatrixOrder)"/>
    public static Result TryTranslateTransform(
        this Graphics graphics,
        float dx,
        float dy,
        MatrixOrder order)
    {
        // The order changes the result whenever the transform is not a plain translation. With a
        // current scale of 2 and dx 10, a point at x 1 maps to 12 with Append (scale, then move)
        // but to 22 with Prepend (move, then scale).
        return TryInvoke(new TranslateTransform2Action(graphics, dx, dy, order));
    }
    #endregion

    #region SetProperty overloads

    /// <summary>
    /// Adapts an accessor's Set into an IAction, so that a property write has the same shape as the
    /// method wrappers below. All three values are captured at construction, and Invoke performs
    /// exactly one Set.
    /// </summary>
    private readonly struct SetPropertyAction<TAccessor, TTarget, TValue>
        : IAction
        where TAccessor : IPropertyAccessor<TTarget, TValue>
    {
        /// <summary>
        /// The field is typed by a generic parameter rather than the interface, so a struct
        /// accessor is stored inline and called through the constraint without boxing.
        /// </summary>
        private readonly TAccessor accessor;
        private readonly TTarget target;
        /// <summary>
        /// Captured when the action is built, so later changes to the caller's variable do not
        /// alter what is written; for a reference type, the object itself is still shared.
        /// </summary>
        private readonly TValue newValue;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SetPropertyAction(TAccessor accessor, TTarget target, TValue newValue)
        {
            this.accessor = accessor;
            this.target = target;
            this.newValue = newValue;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            // Calling a member on a readonly struct field would make a hidden defensive copy
            // anyway; copying to a local makes that copy explicit. Any state a struct accessor
            // changes inside Set is therefore discarded afterwards.
            TAccessor a = this.accessor;
            a.Set(this.target, this.newValue);
        }
    }
    #endregion

    /// <summary>
    /// Sets a value and returns an <see cref="IDisposable"/> that restores the old value when disposed.
    /// </summary>
    private struct TryUsePropertyValueScope<TAccessor, TTarget, TValue>
        : IDisposable
        where TAccessor : IPropertyAccessor<TTarget, TValue>
    {
        private readonly TAccessor accessor;
        private readonly TTarget target;
        /// <summary>
        /// Read in the constructor before the new value is written; this is the value Dispose
        /// writes back.
        /// </summary>
        private readonly TValue? oldValue;
        /// <summary>
        /// Result of the initial write; Dispose checks it to decide whether a restore is due.
        /// </summary>
        private readonly Result setResult;
        /// <summary>
        /// Stays null until the first restore attempt, and a non-null value marks the scope as
        /// already restored. It is the field Dispose mutates, which is why this struct is not
        /// declared readonly.
        /// </summary>
        private Result? restoreResult;

        /// <summary>
        /// Get must run before TrySetProperty, or oldValue would capture the new value and Dispose
        /// would restore nothing useful. For example, with SmoothingModeAccessor, a current value
        /// of AntiAlias and newValue None, oldValue holds AntiAlias and Dispose writes AntiAlias
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TryUsePropertyValueScope(TAccessor accessor, TTarget target, TValue newValue)
        {
            this.accessor = accessor;
            this.target = target;
            this.oldValue = this.accessor.Get(this.target);
            this.setResult = TrySetProperty(this.accessor, this.target, newValue);
            this.restoreResult = null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Restores only when three things hold: no restore has run yet, the initial write
            // produced a Result, and that Result is not an error. The flag lives in this instance,
            // so it stops repeated Dispose on the same storage location, while a copy of the
            // struct carries its own flag.
            if (this.restoreResult is null && this.setResult is not null && !this.setResult.IsError)
            {
                // The outcome of the restore is stored rather than thrown, and apart from the null
                // check above nothing in this struct reads it.
                this.restoreResult = TrySetProperty(this.accessor, this.target, this.oldValue);
            }
        }
    }

    /// <summary>
    /// Sets a value and returns an <see cref="IDisposable"/> that restores the old value when disposed.
    /// </summary>
    private struct TrySaveRestoreDisposePropertyValueScope<TAccessor, TTarget, TValue, TSetAction>
        : IDisposable
        where TAccessor : IPropertyAccessor<TTarget, TValue>
        where TValue : class, IDisposable
        where TSetAction : IAction
    {
        /// <summary>
        /// Unlike TryUsePropertyValueScope, the change is an arbitrary IAction rather than a direct
        /// property write. Any Graphics call that alters the property, such as a SetClip overload,
        /// can therefore be undone by writing back the saved value through the accessor.
        /// </summary>
        private readonly TAccessor accessor;
        private readonly TTarget target;
        private readonly TSetAction setAction;
        /// <summary>
        /// Not readonly because Dispose frees it through a ref. The scope owns this object, which
        /// is why TValue must be a class that implements IDisposable.
        /// </summary>
        private TValue? oldValue;
        private readonly Result setResult;
        private Result? restoreResult;

        /// <summary>
        /// The old value is again read before TryInvoke runs the action, so it captures the
        /// property as it was. For ClipAccessor, that is the Region returned by the Clip getter
        /// before any SetClip call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TrySaveRestoreDisposePropertyValueScope(TAccessor accessor, TTarget target, TSetAction setAction)
        {
            this.accessor = accessor;
            this.target = target;
            this.setAction = setAction;
            this.oldValue = this.accessor.Get(target);
            this.setResult = TryInvoke(setAction);
            this.restoreResult = null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // This is the same three-way guard as in the simpler scope. When the set reported an
            // error, oldValue is neither written back nor freed here.
            if (this.restoreResult is null && this.setResult is not null && !this.setResult.IsError)
            {
                // The saved object is written back through the accessor before it is freed;
                // reversing these two lines would hand the property an object that has already
                // been disposed.
                this.restoreResult = TrySetProperty(this.accessor, this.target, this.oldValue);
                // Frees the saved value once it has been written back, so each restoring Dispose
                // releases the object its constructor obtained. This happens even when the restore
                // itself returned an error Result.
                DisposableUtil.Free(ref this.oldValue);
            }
        }
    }

    #region PropertyAccessor implementations
    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.Clip"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct ClipAccessor : IPropertyAccessor<Graphics, Region>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Region Get(Graphics graphics) => graphics.Clip;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, Region newValue) => graphics.Clip = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.CompositingMode"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct CompositingModeAccessor : IPropertyAccessor<Graphics, CompositingMode>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CompositingMode Get(Graphics graphics) => graphics.CompositingMode;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, CompositingMode newValue) => graphics.CompositingMode = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.CompositingQuality"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct CompositingQualityAccessor : IPropertyAccessor<Graphics, CompositingQuality>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CompositingQuality Get(Graphics graphics) => graphics.CompositingQuality;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, CompositingQuality newValue) => graphics.CompositingQuality = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.InterpolationMode"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct InterpolationModeAccessor : IPropertyAccessor<Graphics, InterpolationMode>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InterpolationMode Get(Graphics graphics) => graphics.InterpolationMode;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, InterpolationMode newValue) => graphics.InterpolationMode = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.PageScale"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct PageScaleAccessor : IPropertyAccessor<Graphics, float>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float Get(Graphics graphics) => graphics.PageScale;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, float newValue) => graphics.PageScale = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.PageUnit"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct PageUnitAccessor : IPropertyAccessor<Graphics, GraphicsUnit>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GraphicsUnit Get(Graphics graphics) => graphics.PageUnit;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, GraphicsUnit newValue) => graphics.PageUnit = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.PixelOffsetMode"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct PixelOffsetModeAccessor : IPropertyAccessor<Graphics, PixelOffsetMode>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PixelOffsetMode Get(Graphics graphics) => graphics.PixelOffsetMode;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, PixelOffsetMode newValue) => graphics.PixelOffsetMode = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.RenderingOrigin"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct RenderingOriginAccessor : IPropertyAccessor<Graphics, Point>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point Get(Graphics graphics) => graphics.RenderingOrigin;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, Point newValue) => graphics.RenderingOrigin = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.SmoothingMode"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct SmoothingModeAccessor : IPropertyAccessor<Graphics, SmoothingMode>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SmoothingMode Get(Graphics graphics) => graphics.SmoothingMode;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, SmoothingMode newValue) => graphics.SmoothingMode = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.TextContrast"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct TextContrastAccessor : IPropertyAccessor<Graphics, int>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int Get(Graphics graphics) => graphics.TextContrast;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, int newValue) => graphics.TextContrast = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.TextRenderingHint"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct TextRenderingHintAccessor : IPropertyAccessor<Graphics, System.Drawing.Text.TextRenderingHint>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Drawing.Text.TextRenderingHint Get(Graphics graphics) => graphics.TextRenderingHint;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, System.Drawing.Text.TextRenderingHint newValue) => graphics.TextRenderingHint = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.Transform"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct TransformAccessor : IPropertyAccessor<Graphics, Matrix>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Matrix Get(Graphics graphics) => graphics.Transform;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, Matrix newValue) => graphics.Transform = newValue;
    }

    /// <summary>
    /// Exposes 
    /// <see cref="Graphics.TransformElements"/>
    /// as <see cref="IPropertyAccessor{TT, TV}"/>.
    /// </summary>
    private readonly struct TransformElementsAccessor : IPropertyAccessor<Graphics, Matrix3x2>
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Matrix3x2 Get(Graphics graphics) => graphics.TransformElements;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(Graphics graphics, Matrix3x2 newValue) => graphics.TransformElements = newValue;
    }
    #endregion

    #region Action implementations
    /// <summary>
    /// Wraps 
    /// <c>Clear</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct Clear1Action : IAction
    {
        /// <summary>
        /// Color is a value type, so the colour is fixed when the action is built, and later
        /// changes in the caller do not reach it.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Color color;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Clear1Action(Graphics graphics, Color color)
        {
            this.graphics = graphics;
            this.color = color;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            // The Graphics call runs only when Invoke is called, which lets a helper such as
            // TryInvoke wrap it; constructing the action draws nothing.
            this.graphics.Clear(this.color);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawArc</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawArc1Action : IAction
    {
        /// <summary>
        /// Angles are in degrees, measured clockwise from the x axis. For example, startAngle 0 and
        /// sweepAngle 90 over a 100 by 100 box at (0,0) draw the quarter arc from (100,50) down to
        /// (50,100).
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly float x;
        private readonly float y;
        private readonly float width;
        private readonly float height;
        private readonly float startAngle;
        private readonly float sweepAngle;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawArc1Action(Graphics graphics, Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawArc(this.pen, this.x, this.y, this.width, this.height, this.startAngle, this.sweepAngle);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawArc</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawArc2Action : IAction
    {
        /// <summary>
        /// The RectangleF packs the bounding box's x, y, width and height into one value; otherwise
        /// this is the same arc as the four-float overload.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly RectangleF rect;
        private readonly float startAngle;
        private readonly float sweepAngle;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawArc2Action(Graphics graphics, Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.rect = rect;
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawArc(this.pen, this.rect, this.startAngle, this.sweepAngle);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawArc</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawArc3Action : IAction
    {
        /// <summary>
        /// In this all-int overload the two angles are ints as well, so only whole-degree angles
        /// can be expressed.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly int x;
        private readonly int y;
        private readonly int width;
        private readonly int height;
        private readonly int startAngle;
        private readonly int sweepAngle;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawArc3Action(Graphics graphics, Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawArc(this.pen, this.x, this.y, this.width, this.height, this.startAngle, this.sweepAngle);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawArc</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawArc4Action : IAction
    {
        /// <summary>
        /// An integer bounding rectangle paired with float angles matches the Graphics overload
        /// that takes a Rectangle and two floats. The field types here decide which overload Invoke
        /// binds to.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly Rectangle rect;
        private readonly float startAngle;
        private readonly float sweepAngle;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawArc4Action(Graphics graphics, Pen pen, Rectangle rect, float startAngle, float sweepAngle)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.rect = rect;
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawArc(this.pen, this.rect, this.startAngle, this.sweepAngle);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawBezier</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawBezier1Action : IAction
    {
        /// <summary>
        /// The curve starts at (x1,y1), ends at (x4,y4) and is pulled toward the two middle control
        /// points. For example, (0,0), (0,100), (100,100) and (100,0) give an arch whose top
        /// reaches y 75 at x 50, halfway along the curve.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly float x1;
        private readonly float y1;
        private readonly float x2;
        private readonly float y2;
        private readonly float x3;
        private readonly float y3;
        private readonly float x4;
        private readonly float y4;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawBezier1Action(Graphics graphics, Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
            this.x4 = x4;
            this.y4 = y4;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawBezier(this.pen, this.x1, this.y1, this.x2, this.y2, this.x3, this.y3, this.x4, this.y4);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawBezier</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawBezier2Action : IAction
    {
        /// <summary>
        /// This is the same cubic curve as the coordinate overload, with each of the four points
        /// packed in a PointF.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly PointF pt1;
        private readonly PointF pt2;
        private readonly PointF pt3;
        private readonly PointF pt4;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawBezier2Action(Graphics graphics, Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.pt1 = pt1;
            this.pt2 = pt2;
            this.pt3 = pt3;
            this.pt4 = pt4;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawBezier(this.pen, this.pt1, this.pt2, this.pt3, this.pt4);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawBezier</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawBezier3Action : IAction
    {
        /// <summary>
        /// Integer points select the Point overload of DrawBezier.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly Point pt1;
        private readonly Point pt2;
        private readonly Point pt3;
        private readonly Point pt4;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawBezier3Action(Graphics graphics, Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.pt1 = pt1;
            this.pt2 = pt2;
            this.pt3 = pt3;
            this.pt4 = pt4;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawBezier(this.pen, this.pt1, this.pt2, this.pt3, this.pt4);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawBeziers</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawBeziers1Action : IAction
    {
        /// <summary>
        /// The array is held by reference, so edits made to it between construction and Invoke are
        /// what gets drawn. DrawBeziers reads one start point followed by three points per segment,
        /// so valid counts are 4, 7, 10 and so on; seven points draw two joined curves that share
        /// the fourth point.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly PointF[] points;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawBeziers1Action(Graphics graphics, Pen pen, PointF[] points)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.points = points;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawBeziers(this.pen, this.points);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawBeziers</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawBeziers2Action : IAction
    {
        /// <summary>
        /// This is the integer version, and the same point-count rule and shared-array behaviour
        /// apply.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly Point[] points;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawBeziers2Action(Graphics graphics, Pen pen, Point[] points)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.points = points;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawBeziers(this.pen, this.points);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawCachedBitmap</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawCachedBitmap1Action : IAction
    {
        /// <summary>
        /// The call has no size arguments, only an integer position for the bitmap's top-left
        /// corner.
        /// </summary>
        private readonly Graphics graphics;
        private readonly System.Drawing.Imaging.CachedBitmap cachedBitmap;
        private readonly int x;
        private readonly int y;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawCachedBitmap1Action(Graphics graphics, System.Drawing.Imaging.CachedBitmap cachedBitmap, int x, int y)
        {
            this.graphics = graphics;
            this.cachedBitmap = cachedBitmap;
            this.x = x;
            this.y = y;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawCachedBitmap(this.cachedBitmap, this.x, this.y);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawClosedCurve</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawClosedCurve1Action : IAction
    {
        /// <summary>
        /// The curve passes through every point in the array and joins the last one back to the
        /// first, closing the shape without an extra point.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly PointF[] points;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawClosedCurve1Action(Graphics graphics, Pen pen, PointF[] points)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.points = points;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawClosedCurve(this.pen, this.points);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawClosedCurve</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly struct DrawClosedCurve2Action : IAction
    {
        /// <summary>
        /// The tension controls how strongly the curve bends between points, with 0 giving straight
        /// segments.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly PointF[] points;
        private readonly float tension;
        /// <summary>
        /// The fill mode is passed to the Graphics call exactly as given.
        /// </summary>
        private readonly FillMode fillmode;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawClosedCurve2Action(Graphics graphics, Pen pen, PointF[] points, float tension, FillMode fillmode)
        {
            this.graphics = graphics;
            this.pen = pen;
            this.points = points;
            this.tension = tension;
            this.fillmode = fillmode;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke()
        {
            this.graphics.DrawClosedCurve(this.pen, this.points, this.tension, this.fillmode);
        }
    }

    /// <summary>
    /// Wraps 
    /// <c>DrawClosedCurve</c>
    /// as <see cref="IAction"/>.
    /// </summary>
    private readonly partial struct DrawClosedCurve3Action : IAction
    {
        /// <summary>
        /// Integer points with no tension or fill mode match the simplest Point[] overload of
        /// DrawClosedCurve.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Pen pen;
        private readonly Point[] points;
    }
    #endregion
}
