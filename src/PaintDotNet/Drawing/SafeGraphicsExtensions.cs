using PaintDotNet.Functional;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace PaintDotNet.Drawing
{
    /// <summary>
    /// Provides extension methods for <see cref="Graphics"/> that provide failable wrappers
    /// around its property setters and methods.
    /// </summary>
    internal static partial class SafeGraphicsExtensions
    {
        /// <summary>
        /// Runs one wrapped Graphics call and turns any non-critical failure into an error Result
        /// instead of letting it escape. The action is a generic parameter constrained to IAction
        /// rather than a delegate, so each action type gets its own instantiation and no closure or
        /// delegate object is built per call. On success it returns Result.Void. Missing-argument
        /// errors and critical exceptions still propagate to the caller.
        /// </summary>
        private static Result TryInvoke<TAction>(TAction action)
            where TAction : IAction
        {
            // Only the call itself is inside the try block. Building the action and building the
            // Result stay outside it, so a failure there is never reported as a drawing failure.
            try
            {
                // Any exception thrown here is routed by the two catch clauses below. Order
                // matters: the specific ArgumentNullException clause must come before the general
                // Exception clause, or the compiler rejects the unreachable clause, and null
                // arguments would otherwise be swallowed into an error result.
                action.Invoke();
            }
            catch (ArgumentNullException)
            {
                // A null argument such as a null Pen, Image, Icon or points array is a caller bug,
                // not a drawing-surface failure, so it keeps surfacing as an exception. The bare
                // throw keeps the original stack trace. Other ArgumentException subtypes are not
                // caught here and fall through to the general clause, so they become error
                // results.
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions that ExceptionUtil classes as critical are rethrown unchanged,
                // because turning them into a Result would hide a process-level failure. Anything
                // it does not class as critical, including an OutOfMemoryException when the check
                // returns false for it, becomes an error Result. This matters with GDI+, which
                // commonly reports invalid parameters and bad states as OutOfMemoryException
                // rather than as an argument error.
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                // ExceptionDispatchInfo.Capture keeps the original stack trace with the exception,
                // so whoever later rethrows it from the Result sees where GDI+ actually failed,
                // not this wrapper. Every call routed through here passes libraryException: false.
                return Result.NewError(ExceptionDispatchInfo.Capture(ex), libraryException: false);
            }

            // Reached only when Invoke returned normally. Callers can treat this value as the
            // success case and everything else as a captured exception.
            return Result.Void;
        }

        /// <summary>
        /// Shared body of every TrySetXxx method. The accessor type chooses which Graphics property
        /// is written, and the write runs through TryInvoke, so a rejected value becomes an error
        /// Result just like a failed drawing call. Aggressive inlining keeps this one-line
        /// forwarder from adding a call frame to each setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Result TrySetProperty<TAccessor, TTarget, TValue>(TAccessor accessor, TTarget target, TValue newValue)
            where TAccessor : IPropertyAccessor<TTarget, TValue>
        {
            // The setter is wrapped as an action, so it runs inside TryInvoke's try block. A null
            // target or a null reference-typed value therefore follows TryInvoke's rule:
            // ArgumentNullException propagates and other failures become an error Result.
            return TryInvoke(new SetPropertyAction<TAccessor, TTarget, TValue>(accessor, target, newValue));
        }

        /// <summary>
        /// Builds the undo scope for properties whose value can be saved and written back directly:
        /// enums, numbers, Point and Matrix3x2. What the scope reads, writes and restores is
        /// decided by the scope type together with the accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static TryUsePropertyValueScope<TAccessor, TTarget, TValue> TryUsePropertyValue<TAccessor, TTarget, TValue>(TAccessor accessor, TTarget target, TValue newValue)
            where TAccessor : IPropertyAccessor<TTarget, TValue>
        {
            // The scope is returned to the public TryUseXxx methods, which hand it out as
            // IDisposable. Their documented promise is that the object is always usable in a using
            // statement, even when setting the new value failed.
            return new TryUsePropertyValueScope<TAccessor, TTarget, TValue>(accessor, target, newValue);
        }

        /// <summary>
        /// Variant of the undo scope for properties whose value is a disposable object. TValue is
        /// constrained to class and IDisposable. The new value is applied through a separate
        /// TSetAction rather than a plain value, so applying the change is supplied as an action.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static TrySaveRestoreDisposePropertyValueScope<TAccessor, TTarget, TValue, TSetAction> TrySaveRestoreDisposePropertyValue<TAccessor, TTarget, TValue, TSetAction>(TAccessor accessor, TTarget target, TSetAction setAction)
            where TAccessor : IPropertyAccessor<TTarget, TValue>
            where TValue : class, IDisposable
            where TSetAction : IAction
        {
            // All four type arguments are needed. TValue appears only in the constraints, not in
            // any parameter, so C# cannot infer it, and every caller must spell out the full
            // generic argument list.
            return new TrySaveRestoreDisposePropertyValueScope<TAccessor, TTarget, TValue, TSetAction>(accessor, target, setAction);
        }

        /// <inheritdoc cref="Graphics.Clip"/>
        public static Result TrySetClip(this Graphics graphics, Region newValue)
        {
            // Passing default(ClipAccessor) selects the property by type alone. The accessor
            // carries no state of its own, so its default value is all that is needed.
            return TrySetProperty(default(ClipAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetClip(Graphics, Region)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.Clip"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseClip(this Graphics graphics, Region newValue)
        {
            // Clip uses the save/restore/dispose scope rather than the plain one because its value
            // is a Region. Region is a disposable GDI+ object, and the Graphics.Clip getter
            // returns a new Region on each read. The generic arguments are written out in full
            // because TValue cannot be inferred; see TrySaveRestoreDisposePropertyValue.
            var useClipScope = TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetPropertyAction<ClipAccessor, Graphics, Region>>(default(ClipAccessor), graphics, new SetPropertyAction<ClipAccessor, Graphics, Region>(default(ClipAccessor), graphics, newValue));
            // The scope is returned even if setting the clip failed, so a using block around this
            // call is always valid.
            return useClipScope;
        }

        /// <inheritdoc cref="Graphics.CompositingMode"/>
        public static Result TrySetCompositingMode(this Graphics graphics, CompositingMode newValue)
        {
            // An undefined CompositingMode value is rejected by the setter. Here that comes back
            // as an error Result, not an exception.
            return TrySetProperty(default(CompositingModeAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetCompositingMode(Graphics, CompositingMode)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.CompositingMode"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseCompositingMode(this Graphics graphics, CompositingMode newValue)
        {
            // CompositingMode is an enum, so its old value can be held as-is and written back. The
            // plain scope is enough and nothing needs disposing.
            var useCompositingModeScope = TryUsePropertyValue(default(CompositingModeAccessor), graphics, newValue);
            // The scope is handed out as IDisposable whether or not setting the value succeeded.
            return useCompositingModeScope;
        }

        /// <inheritdoc cref="Graphics.CompositingQuality"/>
        public static Result TrySetCompositingQuality(this Graphics graphics, CompositingQuality newValue)
        {
            // An invalid CompositingQuality value is rejected by the setter, and the failure comes
            // back as an error Result.
            return TrySetProperty(default(CompositingQualityAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetCompositingQuality(Graphics, CompositingQuality)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.CompositingQuality"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseCompositingQuality(this Graphics graphics, CompositingQuality newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(CompositingQualityAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="Graphics.InterpolationMode"/>
        public static Result TrySetInterpolationMode(this Graphics graphics, InterpolationMode newValue)
        {
            // An invalid InterpolationMode value is rejected by the setter, and the failure comes
            // back as an error Result.
            return TrySetProperty(default(InterpolationModeAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetInterpolationMode(Graphics, InterpolationMode)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.InterpolationMode"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseInterpolationMode(this Graphics graphics, InterpolationMode newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(InterpolationModeAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.PageScale"/>
        public static Result TrySetPageScale(this Graphics graphics, float newValue)
        {
            // GDI+ rejects a page scale that is zero, negative or too large. That rejection is
            // returned as an error Result instead of thrown.
            return TrySetProperty(default(PageScaleAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetPageScale(Graphics, float)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.PageScale"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUsePageScale(this Graphics graphics, float newValue)
        {
            // A float is copied by value, so restoring writes back the saved number and nothing
            // needs disposing. Example: if the scale is 1 and this sets 2, disposing the scope
            // sets it back to 1.
            return TryUsePropertyValue(default(PageScaleAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.PageUnit"/>
        public static Result TrySetPageUnit(this Graphics graphics, GraphicsUnit newValue)
        {
            // GraphicsUnit.Display is rejected for PageUnit, and with this wrapper that rejection
            // comes back as an error Result, not an exception.
            return TrySetProperty(default(PageUnitAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetPageUnit(Graphics, GraphicsUnit)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.PageUnit"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUsePageUnit(this Graphics graphics, GraphicsUnit newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(PageUnitAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.PixelOffsetMode"/>
        public static Result TrySetPixelOffsetMode(this Graphics graphics, PixelOffsetMode newValue)
        {
            // An invalid PixelOffsetMode value is rejected by the setter, and the failure comes
            // back as an error Result.
            return TrySetProperty(default(PixelOffsetModeAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetPixelOffsetMode(Graphics, PixelOffsetMode)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.PixelOffsetMode"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUsePixelOffsetMode(this Graphics graphics, PixelOffsetMode newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(PixelOffsetModeAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.RenderingOrigin"/>
        public static Result TrySetRenderingOrigin(this Graphics graphics, Point newValue)
        {
            // Point is a value type, so the value passed in is stored as-is with no ownership to
            // track.
            return TrySetProperty(default(RenderingOriginAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetRenderingOrigin(Graphics, Point)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.RenderingOrigin"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseRenderingOrigin(this Graphics graphics, Point newValue)
        {
            // Point is copied by value, so the plain scope can save it and write it back.
            return TryUsePropertyValue(default(RenderingOriginAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.SmoothingMode"/>
        public static Result TrySetSmoothingMode(this Graphics graphics, SmoothingMode newValue)
        {
            // An invalid SmoothingMode value, for example SmoothingMode.Invalid, is rejected by
            // the setter, and the failure comes back as an error Result.
            return TrySetProperty(default(SmoothingModeAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetSmoothingMode(Graphics, SmoothingMode)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.SmoothingMode"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseSmoothingMode(this Graphics graphics, SmoothingMode newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(SmoothingModeAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.TextContrast"/>
        public static Result TrySetTextContrast(this Graphics graphics, int newValue)
        {
            // TextContrast accepts 0 through 12. A value outside that range is rejected by the
            // setter, which here becomes an error Result; for example, 13 fails and 12 succeeds.
            return TrySetProperty(default(TextContrastAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetTextContrast(Graphics, int)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.TextContrast"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseTextContrast(this Graphics graphics, int newValue)
        {
            // int is copied by value, so the plain scope is enough.
            return TryUsePropertyValue(default(TextContrastAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.TextRenderingHint"/>
        public static Result TrySetTextRenderingHint(this Graphics graphics, TextRenderingHint newValue)
        {
            // An invalid TextRenderingHint value is rejected by the setter, and the failure comes
            // back as an error Result.
            return TrySetProperty(default(TextRenderingHintAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetTextRenderingHint(Graphics, TextRenderingHint)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.TextRenderingHint"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseTextRenderingHint(this Graphics graphics, TextRenderingHint newValue)
        {
            // Enum-valued property, so the plain save-and-restore scope is used.
            return TryUsePropertyValue(default(TextRenderingHintAccessor), graphics, newValue);
        }


        /// <inheritdoc cref="Graphics.Transform"/>
        public static Result TrySetTransform(this Graphics graphics, Matrix newValue)
        {
            // The Graphics.Transform setter copies the elements of the Matrix passed in, so the
            // caller keeps ownership of newValue and still has to dispose it.
            return TrySetProperty(default(TransformAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetTransform(Graphics, Matrix)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.Transform"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseTransform(this Graphics graphics, Matrix newValue)
        {
            // Transform uses the save/restore/dispose scope because the Graphics.Transform getter
            // returns a new Matrix on each read, and Matrix is disposable. The saved Matrix is a
            // copy, not a live view of the surface. The generic arguments are written out because
            // TValue cannot be inferred from the call.
            var useTransformScope = TrySaveRestoreDisposePropertyValue<TransformAccessor, Graphics, Matrix, SetPropertyAction<TransformAccessor, Graphics, Matrix>>(default(TransformAccessor), graphics, new SetPropertyAction<TransformAccessor, Graphics, Matrix>(default(TransformAccessor), graphics, newValue));
            // The scope is returned even if the set failed, so the caller's using block stays
            // valid.
            return useTransformScope;
        }


        /// <inheritdoc cref="Graphics.TransformElements"/>
        public static Result TrySetTransformElements(this Graphics graphics, Matrix3x2 newValue)
        {
            // This sets the same world transform as TrySetTransform, but through a Matrix3x2 value
            // instead of a GDI+ Matrix object.
            return TrySetProperty(default(TransformElementsAccessor), graphics, newValue);
        }

        /// <inheritdoc cref="TrySetTransformElements(Graphics, Matrix3x2)"/>
        /// <returns>
        /// An <see cref="IDisposable"/> object instance that may be used to restore <see cref="Graphics.TransformElements"/>.
        /// This object will always be valid, so it is safe to unconditionally use it with a using statement.
        /// </returns>
        public static IDisposable TryUseTransformElements(this Graphics graphics, Matrix3x2 newValue)
        {
            // Matrix3x2 is a value type, so this property can use the plain scope and has no
            // disposable to manage. This is the non-disposing counterpart of TryUseTransform.
            return TryUsePropertyValue(default(TransformElementsAccessor), graphics, newValue);
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="color"><inheritdoc cref="Graphics.Clear(Color)" path="/param[@name='color']" /></param>
        /// <inheritdoc cref="Graphics.Clear(Color)" />
        public static Result TryClear(this Graphics graphics, Color color)
        {
            // Clear fills the whole surface, limited by the current clip. A failure from the
            // surface comes back as an error Result.
            return TryInvoke(new Clear1Action(graphics, color));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='pen']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='height']" /></param>
        /// <param name="startAngle"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='startAngle']" /></param>
        /// <param name="sweepAngle"><inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" path="/param[@name='sweepAngle']" /></param>
        /// <inheritdoc cref="Graphics.DrawArc(Pen, float, float, float, float, float, float)" />
        public static Result TryDrawArc(this Graphics graphics, Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            // A null pen throws ArgumentNullException, which TryInvoke lets through. A width or
            // height of zero or less is rejected by GDI+, and that becomes an error Result.
            return TryInvoke(new DrawArc1Action(graphics, pen, x, y, width, height, startAngle, sweepAngle));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawArc(Pen, RectangleF, float, float)" path="/param[@name='pen']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawArc(Pen, RectangleF, float, float)" path="/param[@name='rect']" /></param>
        /// <param name="startAngle"><inheritdoc cref="Graphics.DrawArc(Pen, RectangleF, float, float)" path="/param[@name='startAngle']" /></param>
        /// <param name="sweepAngle"><inheritdoc cref="Graphics.DrawArc(Pen, RectangleF, float, float)" path="/param[@name='sweepAngle']" /></param>
        /// <inheritdoc cref="Graphics.DrawArc(Pen, RectangleF, float, float)" />
        public static Result TryDrawArc(this Graphics graphics, Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
            // Same rules as the float overload. The RectangleF supplies x, y, width and height, so
            // an empty rectangle fails as an error Result rather than throwing.
            return TryInvoke(new DrawArc2Action(graphics, pen, rect, startAngle, sweepAngle));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='pen']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='height']" /></param>
        /// <param name="startAngle"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='startAngle']" /></param>
        /// <param name="sweepAngle"><inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" path="/param[@name='sweepAngle']" /></param>
        /// <inheritdoc cref="Graphics.DrawArc(Pen, int, int, int, int, int, int)" />
        public static Result TryDrawArc(this Graphics graphics, Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            // Integer overload with the same rules. A null pen still throws, and invalid geometry
            // comes back as an error Result.
            return TryInvoke(new DrawArc3Action(graphics, pen, x, y, width, height, startAngle, sweepAngle));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawArc(Pen, Rectangle, float, float)" path="/param[@name='pen']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawArc(Pen, Rectangle, float, float)" path="/param[@name='rect']" /></param>
        /// <param name="startAngle"><inheritdoc cref="Graphics.DrawArc(Pen, Rectangle, float, float)" path="/param[@name='startAngle']" /></param>
        /// <param name="sweepAngle"><inheritdoc cref="Graphics.DrawArc(Pen, Rectangle, float, float)" path="/param[@name='sweepAngle']" /></param>
        /// <inheritdoc cref="Graphics.DrawArc(Pen, Rectangle, float, float)" />
        public static Result TryDrawArc(this Graphics graphics, Pen pen, Rectangle rect, float startAngle, float sweepAngle)
        {
            // Rectangle overload taking float angles. A null pen throws, and other failures become
            // an error Result.
            return TryInvoke(new DrawArc4Action(graphics, pen, rect, startAngle, sweepAngle));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='pen']" /></param>
        /// <param name="x1"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='x1']" /></param>
        /// <param name="y1"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='y1']" /></param>
        /// <param name="x2"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='x2']" /></param>
        /// <param name="y2"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='y2']" /></param>
        /// <param name="x3"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='x3']" /></param>
        /// <param name="y3"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='y3']" /></param>
        /// <param name="x4"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='x4']" /></param>
        /// <param name="y4"><inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" path="/param[@name='y4']" /></param>
        /// <inheritdoc cref="Graphics.DrawBezier(Pen, float, float, float, float, float, float, float, float)" />
        public static Result TryDrawBezier(this Graphics graphics, Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            // Draws one cubic Bezier from four control points given as separate coordinates. A
            // null pen still throws.
            return TryInvoke(new DrawBezier1Action(graphics, pen, x1, y1, x2, y2, x3, y3, x4, y4));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" path="/param[@name='pen']" /></param>
        /// <param name="pt1"><inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" path="/param[@name='pt1']" /></param>
        /// <param name="pt2"><inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" path="/param[@name='pt2']" /></param>
        /// <param name="pt3"><inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" path="/param[@name='pt3']" /></param>
        /// <param name="pt4"><inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" path="/param[@name='pt4']" /></param>
        /// <inheritdoc cref="Graphics.DrawBezier(Pen, PointF, PointF, PointF, PointF)" />
        public static Result TryDrawBezier(this Graphics graphics, Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
            // PointF overload of the single Bezier, with the same rules.
            return TryInvoke(new DrawBezier2Action(graphics, pen, pt1, pt2, pt3, pt4));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" path="/param[@name='pen']" /></param>
        /// <param name="pt1"><inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" path="/param[@name='pt1']" /></param>
        /// <param name="pt2"><inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" path="/param[@name='pt2']" /></param>
        /// <param name="pt3"><inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" path="/param[@name='pt3']" /></param>
        /// <param name="pt4"><inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" path="/param[@name='pt4']" /></param>
        /// <inheritdoc cref="Graphics.DrawBezier(Pen, Point, Point, Point, Point)" />
        public static Result TryDrawBezier(this Graphics graphics, Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
        {
            // Point overload of the single Bezier, with the same rules.
            return TryInvoke(new DrawBezier3Action(graphics, pen, pt1, pt2, pt3, pt4));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawBeziers(Pen, PointF[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawBeziers(Pen, PointF[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawBeziers(Pen, PointF[])" />
        public static Result TryDrawBeziers(this Graphics graphics, Pen pen, PointF[] points)
        {
            // The points array must hold 3n+1 points, where n is at least 1, for example 4, 7 or
            // 10. A wrong count is rejected by GDI+ and comes back as an error Result, while a
            // null array or pen still throws.
            return TryInvoke(new DrawBeziers1Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawBeziers(Pen, Point[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawBeziers(Pen, Point[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawBeziers(Pen, Point[])" />
        public static Result TryDrawBeziers(this Graphics graphics, Pen pen, Point[] points)
        {
            // Integer-point version, with the same 3n+1 count rule. For example, 5 points is
            // rejected and returned as an error.
            return TryInvoke(new DrawBeziers2Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="cachedBitmap"><inheritdoc cref="Graphics.DrawCachedBitmap(CachedBitmap, int, int)" path="/param[@name='cachedBitmap']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawCachedBitmap(CachedBitmap, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawCachedBitmap(CachedBitmap, int, int)" path="/param[@name='y']" /></param>
        /// <inheritdoc cref="Graphics.DrawCachedBitmap(CachedBitmap, int, int)" />
        public static Result TryDrawCachedBitmap(this Graphics graphics, CachedBitmap cachedBitmap, int x, int y)
        {
            // The CachedBitmap is drawn at integer coordinates. GDI+ can refuse it for the current
            // surface state, for example a transform that is not a pure translation, and that
            // refusal comes back as an error Result.
            return TryInvoke(new DrawCachedBitmap1Action(graphics, cachedBitmap, x, y));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[])" />
        public static Result TryDrawClosedCurve(this Graphics graphics, Pen pen, PointF[] points)
        {
            // Too few points in the array is rejected as an error Result. A null array or pen
            // throws.
            return TryInvoke(new DrawClosedCurve1Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[], float, FillMode)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[], float, FillMode)" path="/param[@name='points']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[], float, FillMode)" path="/param[@name='tension']" /></param>
        /// <param name="fillmode"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[], float, FillMode)" path="/param[@name='fillmode']" /></param>
        /// <inheritdoc cref="Graphics.DrawClosedCurve(Pen, PointF[], float, FillMode)" />
        public static Result TryDrawClosedCurve(this Graphics graphics, Pen pen, PointF[] points, float tension, FillMode fillmode)
        {
            // Out-of-range values for tension or fillmode are not checked here. Whatever GDI+
            // rejects comes back as an error Result.
            return TryInvoke(new DrawClosedCurve2Action(graphics, pen, points, tension, fillmode));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[])" />
        public static Result TryDrawClosedCurve(this Graphics graphics, Pen pen, Point[] points)
        {
            // Point overload, with the same rules as the PointF closed curve.
            return TryInvoke(new DrawClosedCurve3Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[], float, FillMode)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[], float, FillMode)" path="/param[@name='points']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[], float, FillMode)" path="/param[@name='tension']" /></param>
        /// <param name="fillmode"><inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[], float, FillMode)" path="/param[@name='fillmode']" /></param>
        /// <inheritdoc cref="Graphics.DrawClosedCurve(Pen, Point[], float, FillMode)" />
        public static Result TryDrawClosedCurve(this Graphics graphics, Pen pen, Point[] points, float tension, FillMode fillmode)
        {
            // Point overload with tension and fillmode, with the same rules as the PointF version.
            return TryInvoke(new DrawClosedCurve4Action(graphics, pen, points, tension, fillmode));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, PointF[])" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, PointF[] points)
        {
            // An array with fewer than two points is rejected as an error Result. A null array or
            // pen throws.
            return TryInvoke(new DrawCurve1Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], float)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], float)" path="/param[@name='points']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], float)" path="/param[@name='tension']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], float)" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, PointF[] points, float tension)
        {
            // Tension changes how tightly the curve follows the points. Rejected values come back
            // as an error Result.
            return TryInvoke(new DrawCurve2Action(graphics, pen, points, tension));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int)" path="/param[@name='points']" /></param>
        /// <param name="offset"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int)" path="/param[@name='offset']" /></param>
        /// <param name="numberOfSegments"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int)" path="/param[@name='numberOfSegments']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int)" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, PointF[] points, int offset, int numberOfSegments)
        {
            // offset and numberOfSegments must describe a run that fits inside the array. For 5
            // points, offset 1 allows at most 3 segments, because the points used are 1 through
            // offset plus numberOfSegments, which is 4. A run that does not fit is returned as an
            // error Result.
            return TryInvoke(new DrawCurve3Action(graphics, pen, points, offset, numberOfSegments));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" path="/param[@name='points']" /></param>
        /// <param name="offset"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" path="/param[@name='offset']" /></param>
        /// <param name="numberOfSegments"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" path="/param[@name='numberOfSegments']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" path="/param[@name='tension']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, PointF[], int, int, float)" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
        {
            // Same fitting rule as the overload above, with an explicit tension added.
            return TryInvoke(new DrawCurve4Action(graphics, pen, points, offset, numberOfSegments, tension));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[])" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[])" path="/param[@name='points']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, Point[])" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, Point[] points)
        {
            // Point overload of the plain curve, with the same rules.
            return TryInvoke(new DrawCurve5Action(graphics, pen, points));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], float)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], float)" path="/param[@name='points']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], float)" path="/param[@name='tension']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, Point[], float)" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, Point[] points, float tension)
        {
            // Point overload with tension, with the same rules.
            return TryInvoke(new DrawCurve6Action(graphics, pen, points, tension));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" path="/param[@name='pen']" /></param>
        /// <param name="points"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" path="/param[@name='points']" /></param>
        /// <param name="offset"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" path="/param[@name='offset']" /></param>
        /// <param name="numberOfSegments"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" path="/param[@name='numberOfSegments']" /></param>
        /// <param name="tension"><inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" path="/param[@name='tension']" /></param>
        /// <inheritdoc cref="Graphics.DrawCurve(Pen, Point[], int, int, float)" />
        public static Result TryDrawCurve(this Graphics graphics, Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
        {
            // Point overload with offset, segment count and tension. The same rule applies that
            // the run must fit inside the array.
            return TryInvoke(new DrawCurve7Action(graphics, pen, points, offset, numberOfSegments, tension));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawEllipse(Pen, RectangleF)" path="/param[@name='pen']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawEllipse(Pen, RectangleF)" path="/param[@name='rect']" /></param>
        /// <inheritdoc cref="Graphics.DrawEllipse(Pen, RectangleF)" />
        public static Result TryDrawEllipse(this Graphics graphics, Pen pen, RectangleF rect)
        {
            // A null pen throws. Degenerate rectangles either draw nothing or come back as an
            // error Result, depending on GDI+.
            return TryInvoke(new DrawEllipse1Action(graphics, pen, rect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" path="/param[@name='pen']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" path="/param[@name='height']" /></param>
        /// <inheritdoc cref="Graphics.DrawEllipse(Pen, float, float, float, float)" />
        public static Result TryDrawEllipse(this Graphics graphics, Pen pen, float x, float y, float width, float height)
        {
            // Float-coordinate version of the ellipse, with the same rules.
            return TryInvoke(new DrawEllipse2Action(graphics, pen, x, y, width, height));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawEllipse(Pen, Rectangle)" path="/param[@name='pen']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawEllipse(Pen, Rectangle)" path="/param[@name='rect']" /></param>
        /// <inheritdoc cref="Graphics.DrawEllipse(Pen, Rectangle)" />
        public static Result TryDrawEllipse(this Graphics graphics, Pen pen, Rectangle rect)
        {
            // Rectangle version of the ellipse, with the same rules.
            return TryInvoke(new DrawEllipse3Action(graphics, pen, rect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="pen"><inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" path="/param[@name='pen']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" path="/param[@name='height']" /></param>
        /// <inheritdoc cref="Graphics.DrawEllipse(Pen, int, int, int, int)" />
        public static Result TryDrawEllipse(this Graphics graphics, Pen pen, int x, int y, int width, int height)
        {
            // Integer-coordinate version of the ellipse, with the same rules.
            return TryInvoke(new DrawEllipse4Action(graphics, pen, x, y, width, height));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="icon"><inheritdoc cref="Graphics.DrawIcon(Icon, int, int)" path="/param[@name='icon']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawIcon(Icon, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawIcon(Icon, int, int)" path="/param[@name='y']" /></param>
        /// <inheritdoc cref="Graphics.DrawIcon(Icon, int, int)" />
        public static Result TryDrawIcon(this Graphics graphics, Icon icon, int x, int y)
        {
            // A null icon throws ArgumentNullException through TryInvoke. Other failures become an
            // error Result.
            return TryInvoke(new DrawIcon1Action(graphics, icon, x, y));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="icon"><inheritdoc cref="Graphics.DrawIcon(Icon, Rectangle)" path="/param[@name='icon']" /></param>
        /// <param name="targetRect"><inheritdoc cref="Graphics.DrawIcon(Icon, Rectangle)" path="/param[@name='targetRect']" /></param>
        /// <inheritdoc cref="Graphics.DrawIcon(Icon, Rectangle)" />
        public static Result TryDrawIcon(this Graphics graphics, Icon icon, Rectangle targetRect)
        {
            // The icon is scaled to fill targetRect. A null icon still throws.
            return TryInvoke(new DrawIcon2Action(graphics, icon, targetRect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="icon"><inheritdoc cref="Graphics.DrawIconUnstretched(Icon, Rectangle)" path="/param[@name='icon']" /></param>
        /// <param name="targetRect"><inheritdoc cref="Graphics.DrawIconUnstretched(Icon, Rectangle)" path="/param[@name='targetRect']" /></param>
        /// <inheritdoc cref="Graphics.DrawIconUnstretched(Icon, Rectangle)" />
        public static Result TryDrawIconUnstretched(this Graphics graphics, Icon icon, Rectangle targetRect)
        {
            // The icon keeps its own size and is clipped to targetRect instead of being stretched.
            return TryInvoke(new DrawIconUnstretched1Action(graphics, icon, targetRect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, PointF)" path="/param[@name='image']" /></param>
        /// <param name="point"><inheritdoc cref="Graphics.DrawImage(Image, PointF)" path="/param[@name='point']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, PointF)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, PointF point)
        {
            // The image is drawn at its physical size, derived from its resolution, so its
            // on-screen pixel size can differ from its pixel dimensions. A null image throws. A
            // disposed or unsupported image comes back as an error Result.
            return TryInvoke(new DrawImage1Action(graphics, image, point));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, float, float)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, float, float)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, float, float)" path="/param[@name='y']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, float, float)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, float x, float y)
        {
            // Float-coordinate version of the point overload, with the same rules.
            return TryInvoke(new DrawImage2Action(graphics, image, x, y));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF)" path="/param[@name='image']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF)" path="/param[@name='rect']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, RectangleF)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, RectangleF rect)
        {
            // The image is scaled to fill rect.
            return TryInvoke(new DrawImage3Action(graphics, image, rect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" path="/param[@name='height']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, float, float, float, float)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, float x, float y, float width, float height)
        {
            // Float-coordinate version of the rectangle overload. The image is scaled to width by
            // height.
            return TryInvoke(new DrawImage4Action(graphics, image, x, y, width, height));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, Point)" path="/param[@name='image']" /></param>
        /// <param name="point"><inheritdoc cref="Graphics.DrawImage(Image, Point)" path="/param[@name='point']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, Point)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, Point point)
        {
            // Point overload, drawing at physical size.
            return TryInvoke(new DrawImage5Action(graphics, image, point));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, int, int)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, int, int)" path="/param[@name='y']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, int, int)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, int x, int y)
        {
            // Integer-coordinate version, drawing at physical size.
            return TryInvoke(new DrawImage6Action(graphics, image, x, y));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle)" path="/param[@name='image']" /></param>
        /// <param name="rect"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle)" path="/param[@name='rect']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, Rectangle)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, Rectangle rect)
        {
            // Integer-rectangle overload. The image is scaled to fill rect.
            return TryInvoke(new DrawImage7Action(graphics, image, rect));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" path="/param[@name='y']" /></param>
        /// <param name="width"><inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" path="/param[@name='width']" /></param>
        /// <param name="height"><inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" path="/param[@name='height']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, int, int, int, int)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, int x, int y, int width, int height)
        {
            // Integer x, y, width and height. The image is scaled to that size.
            return TryInvoke(new DrawImage8Action(graphics, image, x, y, width, height));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, PointF[])" path="/param[@name='image']" /></param>
        /// <param name="destPoints"><inheritdoc cref="Graphics.DrawImage(Image, PointF[])" path="/param[@name='destPoints']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, PointF[])" />
        public static Result TryDrawImage(this Graphics graphics, Image image, PointF[] destPoints)
        {
            // destPoints must hold exactly three points: upper-left, upper-right and lower-left,
            // which form a parallelogram. Any other count is rejected by GDI+ and comes back as an
            // error Result, while a null array throws.
            return TryInvoke(new DrawImage9Action(graphics, image, destPoints));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, Point[])" path="/param[@name='image']" /></param>
        /// <param name="destPoints"><inheritdoc cref="Graphics.DrawImage(Image, Point[])" path="/param[@name='destPoints']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, Point[])" />
        public static Result TryDrawImage(this Graphics graphics, Image image, Point[] destPoints)
        {
            // Same three-point rule with integer points.
            return TryInvoke(new DrawImage10Action(graphics, image, destPoints));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" path="/param[@name='y']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, float, float, RectangleF, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            // Only the srcRect portion of the image is drawn, at x and y. srcUnit gives the units
            // of srcRect.
            return TryInvoke(new DrawImage11Action(graphics, image, x, y, srcRect, srcUnit));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="x"><inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" path="/param[@name='x']" /></param>
        /// <param name="y"><inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" path="/param[@name='y']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, int, int, Rectangle, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            // Integer version of the source-rectangle draw.
            return TryInvoke(new DrawImage12Action(graphics, image, x, y, srcRect, srcUnit));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF, RectangleF, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="destRect"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF, RectangleF, GraphicsUnit)" path="/param[@name='destRect']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF, RectangleF, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, RectangleF, RectangleF, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, RectangleF, RectangleF, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            // The srcRect part of the image is scaled into destRect, with srcUnit giving the units
            // of srcRect.
            return TryInvoke(new DrawImage13Action(graphics, image, destRect, srcRect, srcUnit));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle, Rectangle, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="destRect"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle, Rectangle, GraphicsUnit)" path="/param[@name='destRect']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle, Rectangle, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, Rectangle, Rectangle, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, Rectangle, Rectangle, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            // Integer-rectangle version of the source-to-destination draw.
            return TryInvoke(new DrawImage14Action(graphics, image, destRect, srcRect, srcUnit));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="destPoints"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit)" path="/param[@name='destPoints']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
        {
            // The srcRect part of the image is mapped onto the parallelogram formed by three
            // destPoints. The same three-point rule applies.
            return TryInvoke(new DrawImage15Action(graphics, image, destPoints, srcRect, srcUnit));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" path="/param[@name='image']" /></param>
        /// <param name="destPoints"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" path="/param[@name='destPoints']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" path="/param[@name='srcUnit']" /></param>
        /// <param name="imageAttr"><inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" path="/param[@name='imageAttr']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, PointF[], RectangleF, GraphicsUnit, ImageAttributes)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr)
        {
            // imageAttr can apply color adjustments while drawing. Other argument failures follow
            // TryInvoke's rules.
            return TryInvoke(new DrawImage16Action(graphics, image, destPoints, srcRect, srcUnit, imageAttr));
        }

        /// <param name="graphics">The <see cref="Graphics"/> to operate on.</param>
        /// <param name="image"><inheritdoc cref="Graphics.DrawImage(Image, Point[], Rectangle, GraphicsUnit)" path="/param[@name='image']" /></param>
        /// <param name="destPoints"><inheritdoc cref="Graphics.DrawImage(Image, Point[], Rectangle, GraphicsUnit)" path="/param[@name='destPoints']" /></param>
        /// <param name="srcRect"><inheritdoc cref="Graphics.DrawImage(Image, Point[], Rectangle, GraphicsUnit)" path="/param[@name='srcRect']" /></param>
        /// <param name="srcUnit"><inheritdoc cref="Graphics.DrawImage(Image, Point[], Rectangle, GraphicsUnit)" path="/param[@name='srcUnit']" /></param>
        /// <inheritdoc cref="Graphics.DrawImage(Image, Point[], Rectangle, GraphicsUnit)" />
        public static Result TryDrawImage(this Graphics graphics, Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
        {
            // Integer-point version of the three-point source-rectangle draw.
            return TryInvoke(new DrawImage17Action(graphics, image, destPoints, srcRect, srcUnit));
        }
    }
}
