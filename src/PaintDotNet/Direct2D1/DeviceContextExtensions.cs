using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct3D;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Extension methods for <see cref="IDeviceContext"/>.
    /// </summary>
    public static partial class DeviceContextExtensions
    {
        /// <summary>
        /// Each transform helper takes this as its default order, so a pushed transform is combined
        /// with the existing one by prepending it.
        /// </summary>
        private const MatrixMultiplyOrder defaultMatrixMultiplyOrder = MatrixMultiplyOrder.PrependTransformation;

        /// <summary>
        /// Reports the precision of bitmap-backed images. Returns Unknown when the context lacks
        /// IDeviceContext2 instead of throwing.
        /// </summary>
        internal static BufferPrecision GetBitmapImagePrecision(this IDeviceContext deviceContext)
        {
            deviceContext.VerifyNotDisposed();

            // The IDeviceContext2 interface is optional. The using releases the extra reference
            // whether or not the cast worked.
            using var deviceContext2 = deviceContext.TryCastOrCreateRef<IDeviceContext2>();
            if (deviceContext2.HasRef)
            {
                return deviceContext2.Ref.BitmapImagePrecision;
            }
            else
            {
                // Callers must treat Unknown as "cannot tell", not as a real precision.
                return BufferPrecision.Unknown;
            }
        }

        /// <summary>
        /// Gets the <see cref="IDeviceColorContext"/> associated with a device context,
        /// or <see langword="null"/> if none.
        /// </summary>
        /// <returns>
        /// The <see cref="IDeviceColorContext"/> associated with the device context, or <see langword="null"/> if none.
        /// </returns>
        /// <remarks>
        /// Call <see cref="SetColorContext(IDeviceContext, IDeviceColorContext?)"/> to set the value.
        /// </remarks>
        public static IDeviceColorContext? GetColorContext(this IDeviceContext deviceContext)
        {
            deviceContext.VerifyNotDisposed();

            // Without IDeviceContext2 the getter returns null. The setter throws
            // NotSupportedException in the same case, so a null here does not mean setting would
            // work.
            using var deviceContext2 = deviceContext.TryCastOrCreateRef<IDeviceContext2>();
            return deviceContext2.HasRef ? deviceContext2.Ref.GetColorContext() : null;
        }

        /// <summary>
        /// Sets a color context on a device context for color management support.
        /// </summary>
        /// <param name="deviceContext"></param>
        /// <param name="colorContext"></param>
        /// <exception cref="NotSupportedException">
        /// <paramref name="deviceContext"/> does not support color contexts.
        /// </exception>
        /// <remarks>
        /// Call <see cref="GetColorContext(IDeviceContext)"/> to get the value.
        /// </remarks>
        internal static void SetColorContext(this IDeviceContext deviceContext, IDeviceColorContext? colorContext)
        {
            deviceContext.VerifyNotDisposed();

            using var deviceContext2 = deviceContext.TryCastOrCreateRef<IDeviceContext2>();
            // Unlike the getter, a context without IDeviceContext2 is an error here rather than a
            // silent no-op.
            if (!deviceContext2.HasRef)
            {
                throw new NotSupportedException();
            }

            deviceContext2.Ref.SetColorContext(colorContext);
        }

        /// <summary>
        /// Tries to construct an <see cref="IDeviceColorContext"/> that is created from an ICC color profile.
        /// </summary>
        /// <param name="deviceContext">The render target used to create the color context.</param>
        /// <param name="profileBytes">The ICC color profile.</param>
        /// <param name="colorContext">When this method returns, contains the <see cref="IDeviceColorContext"/>, if the method succeeded; otherwise, <see langword="null"/>.</param>
        /// <returns><see langword="true"/> if the <see cref="IDeviceColorContext"/> was constructed successfully, or <see langword="false"/> otherwise.</returns>
        /// <remarks>This method will throw if <c>isCriticalException(exception)</c> is true.</remarks>
        internal static bool TryCreateColorContext(
            this IDeviceContext deviceContext,
            ReadOnlySpan<byte> profileBytes,
            [NotNullWhen(true)] out IDeviceColorContext? colorContext)
        {
            // Any non-critical failure to build the color context, such as a malformed profile,
            // becomes a false return. Critical exceptions are not caught and propagate to the
            // caller.
            try
            {
                colorContext = deviceContext.CreateColorContext(profileBytes);
                return true;
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                // The null-forgiving operator fits NotNullWhen(true): callers only read the value
                // after a true result.
                colorContext = null!;
                return false;
            }
        }

        /// <summary>
        /// Tries to construct an <see cref="IDeviceColorContext"/> that is created from an ICC color profile.
        /// </summary>
        /// <param name="deviceContext">The render target used to create the color context.</param>
        /// <param name="profileBytes">The ICC color profile.</param>
        /// <returns>The <see cref="IDeviceColorContext"/>, if the method succeeded; otherwise, <see langword="null"/>.</returns>
        internal static IDeviceColorContext? TryCreateColorContext(
            this IDeviceContext deviceContext,
            ReadOnlySpan<byte> profileBytes)
        {
            // Folds the bool-and-out form into a nullable result, so a null return means creation
            // failed for a non-critical reason.
            return TryCreateColorContext(deviceContext, profileBytes, out var colorContext)
                ? colorContext
                : null;
        }

        /// <summary>
        /// Calls <see cref="IDeviceContext.IsSupported(ref DeviceContextProperties)"/> with a set of
        /// desired <see cref="DeviceContextType"/>, and optionally <see cref="DevicePixelFormat"/>
        /// and <see cref="DeviceContextUsage"/>.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pixelFormat"></param>
        /// <param name="usage"></param>
        /// <returns>See <see cref="IDeviceContext.IsSupported(ref DeviceContextProperties)"/>.</returns>
        /// <remarks>
        /// This is intended to be used instead of directly using <see cref="DeviceContextProperties"/>.
        /// It is a convenience wrapper around the struct.
        /// </remarks>
        public static bool IsSupported(
            this IDeviceContext deviceContext,
            DeviceContextType type,
            DevicePixelFormat? pixelFormat = default,
            DeviceContextUsage? usage = default)
        {
            Validate.IsNotNull(deviceContext);

            // Leaving the pixel format as Unknown and both DPI values as 0 asks only about the
            // context type and usage. A null usage becomes the default enum value.
            DeviceContextProperties prop = new DeviceContextProperties(type, pixelFormat ?? DevicePixelFormats.Unknown, 0, 0, usage ?? default);
            return deviceContext.IsSupported(ref prop);
        }

        /// <summary>
        /// Sets a target for rendering and returns a scope for it to revert it to the previous target.
        /// </summary>
        /// <param name="target">
        /// The new rendering target. May be <see langword="null"/> to revert back to the original default target.
        /// </param>
        /// <returns>An <see cref="IDisposable"/> that may be disposed to revert back to the previous rendering target.</returns>
        public static PushTargetScope UseTarget(
            this IDeviceContext deviceContext,
            IDeviceImage? target)
        {
            Validate.IsNotNull(deviceContext);

            // The scope keeps the previous target so disposing it restores that target. A null
            // target selects the original default target.
            return new PushTargetScope(deviceContext, target);
        }

        /// <summary>
        /// Sets a new blend mode and returns a scope for it to revert to the previous.
        /// </summary>
        /// <param name="newBlend">The new blend mode to use.</param>
        /// <returns>An <see cref="IDisposable"/> that may be disposed to revert back to the previous blend mode.</returns>
        /// <remarks>
        /// A common operation is to take a <see langword="using"/> expression with both this and
        /// <see cref="UseBeginDraw"/>.
        /// </remarks>
        public static PushPrimitiveBlendScope UsePrimitiveBlend(
            this IDeviceContext deviceContext,
            PrimitiveBlend newBlend)
        {
            Validate.IsNotNull(deviceContext);

            return new PushPrimitiveBlendScope(deviceContext, newBlend);
        }

        /// <summary>
        /// Captures the current drawing state and returns a <see cref="IDrawingStateBlock"/> that may be used
        /// to restore the drawing state later.
        /// </summary>
        /// <returns></returns>
        public static IDrawingStateBlock SaveDrawingState(this IDeviceContext deviceContext)
        {
            // The block comes from the context's factory. The caller owns it and must dispose it.
            Validate.IsNotNull(deviceContext);

            var factory = deviceContext.Factory;

            // A null description makes the factory build a block with default state.
            // SaveDrawingState then overwrites it with the context's current state.
            DrawingStateDescription? desc = default;
            var stateBlock = factory.CreateDrawingStateBlock(desc, null);

            // Capture happens after creation, so the returned block reflects the state at the
            // moment of this call, not at any later time.
            deviceContext.SaveDrawingState(stateBlock);

            return stateBlock;
        }

        /// <summary>
        /// Calls <see cref="IDeviceContext.BeginDraw"/> and returns a scope which calls
        /// <see cref="IDeviceContext.EndDraw"/> when disposed.
        /// Any rendering operations for this <see cref="IDeviceContext"/> should be done
        /// between calling this method and disposing the <see cref="DrawingScope"/> it returns.
        /// </summary>
        /// <returns>An <see cref="IDisposable"/> token that may be disposed to call EndDraw.</returns>
        /// <exception cref="Direct2DException">There was a problem while beginning drawing.</exception>
        public static DrawingScope UseBeginDraw(this IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);

            // Drawing calls belong between this call and disposal of the returned scope, which
            // calls EndDraw.
            return new DrawingScope(deviceContext);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the translation encapsulated by <paramref name="offset"/> using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="offset">The amount to translate by.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseTranslateTransform(
            this IDeviceContext deviceContext,
            Vector2Float offset,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Forwards the components to the float overload, which skips a zero translation.
            return UseTranslateTransform(
                deviceContext,
                offset.X,
                offset.Y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the translation encapsulated by <paramref name="offset"/> using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="offset">The amount to translate by.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseTranslateTransform(
            this IDeviceContext deviceContext,
            Point2Float offset,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A point is treated as an offset from the origin, so (3, 4) translates by dx = 3, dy
            // = 4.
            return UseTranslateTransform(
                deviceContext,
                offset.X,
                offset.Y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the translation encapsulated by the parameters using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="dx">The horizontal value to translate by.</param>
        /// <param name="dy">The vertical value to translate by.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseTranslateTransform(
            this IDeviceContext deviceContext,
            float dx,
            float dy,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A zero translation is the identity. Nothing is pushed, and the returned default
            // scope holds no saved transform. Callers may still dispose it in a using block.
            if (dx == 0 && dy == 0)
            {
                return default;
            }

            // The translation matrix is built only once the offset is known to be non-zero.
            Matrix3x2Float t = Matrix3x2Float.Translation(dx, dy);
            return UseTransform(deviceContext, in t, order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="scale"/>
        /// and using the given order, then returns a scope that will revert the transform to the
        /// previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="scale">The amount to scale by for each axis.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleTransform(
            this IDeviceContext deviceContext,
            Vector2Float scale,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Forwards to the float overload, which goes through UseScaleAtTransform with a center
            // of (0, 0).
            return UseScaleTransform(
                deviceContext,
                scale.x,
                scale.y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="sx"/> and
        /// <paramref name="sy"/> and using the given order, and returns a scope that will revert the
        /// transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="sx">The amount to scale by horizontally.</param>
        /// <param name="sy">The amount to scale by vertically.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleTransform(
            this IDeviceContext deviceContext,
            float sx,
            float sy,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Scaling about (0, 0) is a plain scale, so this reuses the scale-at path and its
            // identity check.
            return UseScaleAtTransform(
                deviceContext,
                sx,
                sy,
                0,
                0,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="scale"/>
        /// (where x and y have been set to the same value) and using the given order, then returns a scope
        /// that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="scale">The amount to scale by for each axis.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleTransform(
            this IDeviceContext deviceContext,
            float scale,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A uniform scale passes the same factor for both axes. For example, 2 becomes sx = 2,
            // sy = 2.
            return UseScaleTransform(
                deviceContext,
                scale,
                scale,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="scale"/>
        /// around the point <paramref name="center"/> using the given order, and returns a scope that will
        /// revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="scale">The amount to scale by for each axis.</param>
        /// <param name="center">Point in geometry space the center of scaling is around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleAtTransform(
            this IDeviceContext deviceContext,
            Vector2Float scale,
            Point2Float center,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Splits the vector and point into components for the float overload that performs the
            // identity check.
            return UseScaleAtTransform(
                deviceContext,
                scale.x,
                scale.y,
                center.x,
                center.y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="sx"/> and <paramref name="sy"/>
        /// around the point <paramref name="center"/> using the given order, and returns a scope that will
        /// revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="sx">The amount to scale by horizontally.</param>
        /// <param name="sy">The amount to scale by vertically.</param>
        /// <param name="center">Point in geometry space the center of scaling is around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleAtTransform(
            this IDeviceContext deviceContext,
            float sx,
            float sy,
            Point2Float center,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Splits the center point so that all scale-at overloads end in one place.
            return UseScaleAtTransform(
                deviceContext,
                sx,
                sy,
                center.x,
                center.y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="scale"/>
        /// (where x and y have been set to the same value) around the point <paramref name="center"/> using
        /// the given order, and returns a scope that will revert the transform to the previous one when
        /// disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="scale">The amount to scale by for each axis.</param>
        /// <param name="center">Point in geometry space the center of scaling is around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleAtTransform(
            this IDeviceContext deviceContext,
            float scale,
            Point2Float center,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A uniform factor duplicated for both axes, for example 0.5 around center (10, 10).
            return UseScaleAtTransform(
                deviceContext,
                scale,
                scale,
                center,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="sx"/> and <paramref name="sy"/>
        /// around the point <paramref name="centerX"/>, <paramref name="centerY"/> using the given order, and returns a scope that will
        /// revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="sx">The amount to scale by horizontally.</param>
        /// <param name="sy">The amount to scale by vertically.</param>
        /// <param name="centerX">Point in geometry space the center of scaling is around.</param>
        /// <param name="centerY">Point in geometry space the center of scaling is around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleAtTransform(
            this IDeviceContext deviceContext,
            float sx,
            float sy,
            float centerX,
            float centerY,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Scaling by 1 on both axes is the identity around any center, so the center is
            // ignored and nothing is pushed. If only one axis is 1, the other still scales, and a
            // transform is pushed.
            if (sx == 1 && sy == 1)
            {
                return default;
            }

            // The matrix keeps (centerX, centerY) fixed. For example, sx = 2 around (10, 0) maps x
            // = 10 to 10 and x = 20 to 30.
            Matrix3x2Float t = Matrix3x2Float.ScalingAt(sx, sy, centerX, centerY);
            return UseTransform(deviceContext, in t, order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the scale encapsulated by <paramref name="scale"/>
        /// (where x and y have been set to the same value) around the point <paramref name="centerX"/>, <paramref name="centerY"/>
        /// using the given order, and returns a scope that will revert the transform to the previous one when
        /// disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="scale">The amount to scale by for each axis.</param>
        /// <param name="centerX">Point in geometry space the center of scaling is around.</param>
        /// <param name="centerY">Point in geometry space the center of scaling is around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseScaleAtTransform(
            this IDeviceContext deviceContext,
            float scale,
            float centerX,
            float centerY,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // The uniform factor is copied to both axes before the identity check in the full
            // overload.
            return UseScaleAtTransform(
                deviceContext,
                scale,
                scale,
                centerX,
                centerY,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the rotation encapsulated by <paramref name="angle"/> using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="angle">The angle in degrees to rotate.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseRotateTransform(
            this IDeviceContext deviceContext,
            float angle,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A zero angle is the identity, so nothing is pushed and a default scope is returned.
            // A 360-degree angle is not caught here and does push a transform.
            if (angle == 0)
            {
                return default;
            }

            // The angle is in degrees, as documented above, not radians.
            Matrix3x2Float r = Matrix3x2Float.Rotation(angle);
            return UseTransform(deviceContext, in r, order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the rotation encapsulated by <paramref name="angle"/> around the point <paramref name="center"/> using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="angle">The angle in degrees to rotate.</param>
        /// <param name="center">Point in geometry space to rotate around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseRotateAtTransform(
            this IDeviceContext deviceContext,
            float angle,
            Point2Float center,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // Splits the center point into coordinates for the overload that checks for a zero
            // angle.
            return UseRotateAtTransform(
                deviceContext,
                angle,
                center.X,
                center.Y,
                order);
        }

        /// <summary>
        /// Multiplies to the target's existing transform the rotation encapsulated by <paramref name="angle"/> around the point <paramref name="centerX"/>, <paramref name="centerY"/> using the given order, and returns a scope that will revert the transform to the previous one when disposed.
        /// </summary>
        /// <param name="deviceContext">The device context to push the transform onto.</param>
        /// <param name="angle">The angle in degrees to rotate.</param>
        /// <param name="centerX">Point in geometry space to rotate around.</param>
        /// <param name="centerY">Point in geometry space to rotate around.</param>
        /// <param name="order">The order for multiplying with an existing transform. See <see cref="MatrixMultiplyOrder"/>.</param>
        /// <returns>An IDisposable, that when disposed, reverts the transform to the previous one.</returns>
        public static PushTransformScope UseRotateAtTransform(
            this IDeviceContext deviceContext,
            float angle,
            float centerX,
            float centerY,
            MatrixMultiplyOrder order = defaultMatrixMultiplyOrder)
        {
            // A zero rotation is the identity around every center, so the center does not matter
            // and nothing is pushed.
            if (angle == 0)
            {
                return default;
            }

            // The rotation leaves (centerX, centerY) fixed. Other points turn about it by the
            // given angle in degrees.
            Matrix3x2Float r = Matrix3x2Float.RotationAt(angle, centerX, centerY);

            return UseTransform(deviceContext, in r, order);
        }

        /// <summary>
        /// Applies a clipping rectangle and anti-aliasing mode, and returns a scope that will revert this setting
        /// when disposed.
        /// </summary>
        /// <param name="deviceContext">The DeviceContext to clip with.</param>
        /// <param name="clipRect">The rectangle to clip.</param>
        /// <param name="aaMode">
        /// Controls the anti-aliasing mode drawing will take place with.
        /// This most affects the edges of the clip region.
        /// </param>
        /// <returns>An IDisposable, that when disposed, reverts the clip to the previous one.</returns>
        /// <exception cref="Direct2DInternalErrorException">Pushing the clip failed.</exception>
        public static PushAxisAlignedClipScope UseAxisAlignedClip(
            this IDeviceContext deviceContext,
            RectFloat clipRect,
            AntialiasMode aaMode)
        {
            Validate.IsNotNull(deviceContext);

            // The scope pushes the clip and pops it when disposed. Overlapping clip and layer
            // scopes must be disposed in reverse order of creation.
            return new PushAxisAlignedClipScope(deviceContext, clipRect, aaMode);
        }

        /// <summary>
        /// Applies the given anti-aliasing mode, and returns a scope that will revert to the previous one when
        /// disposed.
        /// </summary>
        /// <param name="aaMode">Controls the anti-aliasing mode.</param>
        /// <returns>An IDisposable, that when disposed, reverts the anti-aliasing mode to the previous one.</returns>
        public static PushAntialiasModeScope UseAntialiasMode(
            this IDeviceContext deviceContext,
            AntialiasMode aaMode)
        {
            Validate.IsNotNull(deviceContext);

            // The previous mode is saved by the scope and restored when it is disposed.
            return new PushAntialiasModeScope(deviceContext, aaMode);
        }

        /// <summary>
        /// Applies the given text anti-aliasing mode, and returns a scope that will revert to the previous one when
        /// disposed.
        /// </summary>
        /// <param name="aaMode">Controls the text anti-aliasing mode.</param>
        /// <returns>An IDisposable, that when disposed, reverts the anti-aliasing mode to the previous one.</returns>
        public static PushTextAntialiasModeScope UseTextAntialiasMode(
            this IDeviceContext deviceContext,
            TextAntialiasMode aaMode)
        {
            Validate.IsNotNull(deviceContext);

            // Only the text anti-aliasing mode changes. The primitive anti-aliasing mode is
            // unaffected.
            return new PushTextAntialiasModeScope(deviceContext, aaMode);
        }

        /// <summary>
        /// Applies the given text rendering mode, and returns a scope that will revert to the previous one when
        /// disposed.
        /// </summary>
        /// <param name="renderingMode">The specific text antialiased rendering mode.</param>
        /// <returns>An IDisposable, that when disposed, reverts to the previous one.</returns>
        public static PushTextRenderingModeScope UseTextRenderingMode(
            this IDeviceContext deviceContext,
            TextRenderingMode renderingMode)
        {
            Validate.IsNotNull(deviceContext);

            // The rendering mode is applied through the scope. Disposing it restores the earlier
            // setting.
            return new PushTextRenderingModeScope(deviceContext, renderingMode);
        }

        /// <summary>
        /// Applies the given <see cref="ITextRenderingParameters"/> for text rendering, and returns a 
        /// scope that will revert to the previous one when disposed.
        /// </summary>
        /// <param name="parameters">The text rendering parameters to use.</param>
        /// <returns>An IDisposable, that when disposed, reverts to the previous one.</returns>
        public static PushTextRenderingParametersScope UseTextRenderingParameters(
            this IDeviceContext deviceContext,
            ITextRenderingParameters parameters)
        {
            Validate.IsNotNull(deviceContext);

            // The previous parameters are restored when the scope is disposed.
            return new PushTextRenderingParametersScope(deviceContext, parameters);
        }

        /// <summary>
        /// Applies the given <see cref="BufferPrecision"/> and returns a scope that will
        /// revert the precision to the previous one when disposed.
        /// </summary>
        /// <param name="bufferPrecision">
        /// Specifies the intermediate buffer precision that is used when processing the effect.
        /// </param>
        /// <returns>
        /// An IDisposable, that when disposed, reverts the effect buffer precision
        /// to the previous one.
        /// </returns>
        public static PushEffectBufferPrecisionScope UseEffectBufferPrecision(
            this IDeviceContext deviceContext,
            BufferPrecision bufferPrecision)
        {
            Validate.IsNotNull(deviceContext);

            // The precision applies to effect intermediates for as long as the scope lives.
            return new PushEffectBufferPrecisionScope(deviceContext, bufferPrecision);
        }

        /// <summary>
        /// Chooses the layout algorithm so that measurement matches the way text will be rendered
        /// on this context.
        /// </summary>
        internal static TextLayoutAlgorithm GetDefaultTextLayoutAlgorithm(this IDeviceContext deviceContext)
        {
            // An aliased text mode forces GDI layout whatever the rendering parameters say. That
            // is why this check comes before the parameters are read.
            if (deviceContext.TextAntialiasMode == TextAntialiasMode.Aliased)
            {
                return TextLayoutAlgorithm.Gdi;
            }
            else
            {
                // The parameters object is disposed on every return path out of this block.
                using (var tp = deviceContext.GetTextRenderingParameters())
                {
                    // No parameters set on the context falls back to DirectWrite layout.
                    if (tp is null)
                    {
                        return TextLayoutAlgorithm.DirectWrite;
                    }

                    switch (tp.RenderingMode)
                    {
                        // Both the aliased and the GDI-classic rendering modes map to plain GDI
                        // layout.
                        case TextRenderingMode.Aliased:
                        case TextRenderingMode.GdiClassic:
                            return TextLayoutAlgorithm.Gdi;

                        // GDI-natural is the only rendering mode that selects the natural GDI
                        // algorithm.
                        case TextRenderingMode.GdiNatural:
                            return TextLayoutAlgorithm.GdiNatural;

                        case TextRenderingMode.Default:
                        case TextRenderingMode.Natural:
                        case TextRenderingMode.NaturalSymmetric:
                        case TextRenderingMode.Outline:
                        case TextRenderingMode.NaturalSymmetricDownsampled:
                            return TextLayoutAlgorithm.DirectWrite;

                        // Unlisted or future rendering modes fall back to DirectWrite, the same as
                        // the natural modes.
                        default:
                            return TextLayoutAlgorithm.DirectWrite;
                    }
                }
            }
        }

        /// <summary>
        /// Create a new <see cref="ICompatibleDeviceContext"/> that is compatible with the surface property (type, pixel format, image size) of the existing render target.
        /// </summary>
        /// <param name="deviceContext">The device context to create a compatible device context for.</param>
        /// <param name="desiredSize">The desired size of the new device context (DIPs).</param>
        /// <param name="desiredPixelSize">The desired size of the new device context (pixels).</param>
        /// <param name="dxgiFormat">The desired pixel format of the new device context.</param>
        /// <param name="alphaMode">The desired alpha mode for the new device context.</param>
        /// <param name="options">A <see cref="CompatibleDeviceContextOptions"/> value that indicates whether the new device context has GDI compatibility.</param>
        /// <returns>A <see cref="ICompatibleDeviceContext"/> object that is compatible with the specified device context.</returns>
        /// <exception cref="Direct2DException">There was a problem creating the new device context.</exception>
        public static ICompatibleDeviceContext CreateCompatibleDeviceContext(
            this IDeviceContext deviceContext,
            SizeFloat desiredSize,
            SizeInt32 desiredPixelSize,
            DxgiFormat dxgiFormat,
            AlphaMode alphaMode,
            CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None)
        {
            Validate.IsNotNull(deviceContext);

            // The format and alpha mode are combined into one pixel format for the core overload.
            return deviceContext.CreateCompatibleDeviceContext(
                desiredSize,
                desiredPixelSize,
                new DevicePixelFormat(dxgiFormat, alphaMode),
                options);
        }

        /// <summary>
        /// Creates a blank <see cref="IDeviceBitmap"/> of the size specified.
        /// </summary>
        /// <param name="deviceContext">The device context to create the bitmap for.</param>
        /// <param name="size">Size that should be allocated, measured in device pixels.</param>
        /// <param name="properties">The properties relating to the bitmap being created.</param>
        /// <returns>
        /// An uninitialized <see cref="IDeviceBitmap"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        public static unsafe IDeviceBitmap CreateBitmap(
            this IDeviceContext deviceContext,
            SizeInt32 size,
            in BitmapProperties properties)
        {
            Validate.IsNotNull(deviceContext);

            // A null data pointer with a stride of 0 creates the bitmap without copying anything
            // in, so its contents are uninitialized.
            return deviceContext.CreateBitmap(size, null, 0, in properties);
        }

        /// <summary>
        /// Creates a blank <see cref="IDeviceBitmap"/> of the specified size.
        /// </summary>
        /// <param name="deviceContext">The device contextto create the bitmap for.</param>
        /// <param name="size">Size that should be allocated, measured in device pixels.</param>
        /// <param name="pixelFormat">The described pixel format type and pixel alpha mode.</param>
        /// <param name="dpiX">The horizontal DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="dpiY">The vertical DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="options">Indicates whether the bitmap is a target that Direct2D can use for a device context.</param>
        /// <param name="colorContext">The <see cref="IDeviceColorContext"/> assigned to the bitmap.</param>
        /// <returns>
        /// The created <see cref="IDeviceBitmap"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        public static unsafe IDeviceBitmap CreateBitmap(
            this IDeviceContext deviceContext,
            SizeInt32 size,
            DevicePixelFormat pixelFormat,
            float dpiX = 96,
            float dpiY = 96,
            BitmapOptions options = BitmapOptions.None,
            IDeviceColorContext? colorContext = null)
        {
            Validate.IsNotNull(deviceContext);

            // A null source with a stride of 0 means the pixels start uninitialized. The DPI
            // values default to 96 and set DIP scaling only, not the pixel size.
            return deviceContext.CreateBitmap(
                size,
                null,
                0,
                new BitmapProperties(pixelFormat, dpiX, dpiY, options, colorContext));
        }

        /// <summary>
        /// Copies the specified data and creates an <see cref="IDeviceBitmap"/> of the specified size, pixel format, and alpha mode.
        /// </summary>
        /// <param name="deviceContext">The device context to create the bitmap for.</param>
        /// <param name="size">Size that should be allocated, measured in device pixels.</param>
        /// <param name="pSrcData">A memory buffer containing image data to copy.</param>
        /// <param name="stride">The pitch of the source memory buffer, pSrcData.</param>
        /// <param name="format">The format of the bitmap.</param>
        /// <param name="alphaMode">The alpha mode.</param>
        /// <param name="dpiX">The horizontal DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="dpiY">The vertical DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="options">Indicates whether the bitmap is a target that Direct2D can use for a render target.</param>
        /// <param name="colorContext">The <see cref="IDeviceColorContext"/> assigned to the bitmap.</param>
        /// <returns>
        /// The created and possibly initialized <see cref="IDeviceBitmap"/> object.
        /// If <paramref name="pSrcData"/> is <see langword="null"/>, the bitmap is not initialized.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        /// <exception cref="Direct2DLargeBitmapsNotSupportedException">The size of the bitmap is too large to be supported.</exception>
        public static unsafe IDeviceBitmap CreateBitmap(
            this IDeviceContext deviceContext,
            SizeInt32 size,
            void* pSrcData,
            int stride,
            DxgiFormat format,
            AlphaMode alphaMode,
            float dpiX = 96,
            float dpiY = 96,
            BitmapOptions options = BitmapOptions.None,
            IDeviceColorContext? colorContext = null)
        {
            Validate.IsNotNull(deviceContext);

            // The stride is the byte pitch of each row at pSrcData. With a non-null pointer, the
            // buffer must hold size.Height rows of that pitch.
            return deviceContext.CreateBitmap(
                size,
                pSrcData,
                stride,
                new BitmapProperties(format, alphaMode, dpiX, dpiY, options, colorContext));
        }

        /// <summary>
        /// Copies the specified data and creates an <see cref="IDeviceBitmap"/> of the specified size and pixel format.
        /// </summary>
        /// <param name="deviceContext">The device context to create the bitmap for.</param>
        /// <param name="size">Size that should be allocated, measured in device pixels.</param>
        /// <param name="pSrcData">A memory buffer containing image data to copy.</param>
        /// <param name="stride">The pitch of the source memory buffer, pSrcData.</param>
        /// <param name="pixelFormat">Describes the pixel format of the bitmap.</param>
        /// <param name="dpiX">The horizontal DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="dpiY">The vertical DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="options">Indicates whether the bitmap is a target that Direct2D can use for a device context.</param>
        /// <param name="colorContext">The <see cref="IDeviceColorContext"/> assigned to the bitmap.</param>
        /// <returns>
        /// The created and possibly initialized <see cref="IDeviceBitmap"/> object.
        /// If <paramref name="pSrcData"/> is <see langword="null"/>, the bitmap is not initialized.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        /// <exception cref="Direct2DLargeBitmapsNotSupportedException">The size of the bitmap is too large to be supported.</exception>
        public static unsafe IDeviceBitmap CreateBitmap(
            this IDeviceContext deviceContext,
            SizeInt32 size,
            void* pSrcData,
            int stride,
            DevicePixelFormat pixelFormat,
            float dpiX = 96,
            float dpiY = 96,
            BitmapOptions options = BitmapOptions.None,
            IDeviceColorContext? colorContext = null)
        {
            Validate.IsNotNull(deviceContext);

            // Same as the format-and-alpha overload, but with a ready-made pixel format.
            return deviceContext.CreateBitmap(
                size,
                pSrcData,
                stride,
                new BitmapProperties(pixelFormat, dpiX, dpiY, options, colorContext));
        }

        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> using the specified pixel format and alpha mode, with the specified size.
        /// </summary>
        /// <param name="deviceContext">The device context to create the bitmap for.</param>
        /// <param name="size">Size that should be allocated, measured in device pixels.</param>
        /// <param name="format">The format of the bitmap.</param>
        /// <param name="alphaMode">The alpha mode.</param>
        /// <param name="dpiX">The horizontal DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="dpiY">The vertical DPI of the bitmap; this value has no effect of the actual pixel size of the bitmap in the WIC case.</param>
        /// <param name="options">Indicates whether the bitmap is a target that Direct2D can use for a device context.</param>
        /// <param name="colorContext">The <see cref="IDeviceColorContext"/> assigned to the bitmap.</param>
        /// <returns>
        /// The created <see cref="IDeviceBitmap"/> object.</returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        /// <exception cref="Direct2DLargeBitmapsNotSupportedException">The size of the bitmap is too large to be supported.</exception>
        public static unsafe IDeviceBitmap CreateBitmap(
            this IDeviceContext deviceContext,
            SizeInt32 size,
            DxgiFormat format,
            AlphaMode alphaMode,
            float dpiX = 96,
            float dpiY = 96,
            BitmapOptions options = BitmapOptions.None,
            IDeviceColorContext? colorContext = null)
        {
            // Delegates to the pointer overload with a null source and a stride of 0, which
            // performs the null check. The bitmap is left uninitialized.
            return deviceContext.CreateBitmap(size, null, 0, format, alphaMode, dpiX, dpiY, options, colorContext);
        }

        /// <summary>
        /// Creates an <see cref="IBitmapBrush"/>.
        /// </summary>
        /// <param name="deviceContext">The device context to create the bitmap brush for.</param>
        /// <param name="bitmap">The <see cref="IDeviceBitmap"/> to use for the new bitmap brush.</param>
        /// <param name="extendModeX">The extend mode to use for the X direction.</param>
        /// <param name="extendModeY">The extend mode to use for the Y direction.</param>
        /// <param name="interpolationMode">The interpolation mode to use.</param>
        /// <param name="opacity">The opacity value to be applied across the brush multiplied by the opacity to the base class Opacity.</param>
        /// <param name="transform">Transformation matrix to be applied to the brush.</param>
        /// <returns>
        /// The created <see cref="IBitmapBrush"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap brush.</exception>
        /// <exception cref="ArgumentException">opacity is not between 0 and 1.</exception>
        public static IBitmapBrush CreateBitmapBrush(
            this IDeviceContext deviceContext,
            IDeviceBitmap bitmap,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            float opacity = 1,
            in Matrix3x2Float? transform = null)
        {
            Validate.IsNotNull(deviceContext);

            // A null transform becomes the identity. The documentation above states that an
            // opacity outside 0 to 1 raises ArgumentException.
            return deviceContext.CreateBitmapBrush(
                bitmap,
                new BitmapBrushProperties(extendModeX, extendModeY, interpolationMode),
                new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity));
        }

        /// <summary>
        /// Creates an <see cref="IImageBrush"/>.
        /// </summary>
        /// <param name="deviceContext">The device context to create the image brush for.</param>
        /// <param name="image">The <see cref="IDeviceImage"/> to use for the new image brush.</param>
        /// <param name="sourceRectangle">The rectangle, in the image's space, that the brush will draw.</param>
        /// <param name="extendModeX">The extend mode to use for the X direction.</param>
        /// <param name="extendModeY">The extend mode to use for the Y direction.</param>
        /// <param name="interpolationMode">The interpolation mode to use.</param>
        /// <param name="opacity">The opacity value to be applied across the brush multiplied by the opacity to the base class Opacity.</param>
        /// <param name="transform">Transformation matrix to be applied to the brush.</param>
        /// <returns>
        /// The created <see cref="IImageBrush"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the image brush.</exception>
        public static IImageBrush CreateImageBrush(
            this IDeviceContext deviceContext,
            IDeviceImage image,
            RectFloat sourceRectangle,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            float opacity = 1,
            in Matrix3x2Float? transform = null)
        {
            Validate.IsNotNull(deviceContext);

            // The source rectangle is in image space. A null transform again becomes the identity.
            return deviceContext.CreateImageBrush(
                image,
                new ImageBrushProperties(sourceRectangle, extendModeX, extendModeY, interpolationMode),
                new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity));
        }

        /// <summary>
        /// Creates a <see cref="ILinearGradientBrush"/> with the specified gradient stop collection.
        /// </summary>
        /// <param name="deviceContext">The device context to create the linear gradient brush for.</param>
        /// <param name="startPoint">The start point of the linear gradient in local coordinate space (before the <paramref name="transform"/> is applied).</param>
        /// <param name="endPoint">The end point of the linear gradient in local coordinate space (before the <paramref name="transform"/> is applied).</param>
        /// <param name="gradientStopCollection">The gradient stops of the linear gradient brush.</param>
        /// <param name="opacity">The opacity value to apply for the brush in range 0 to 1.</param>
        /// <param name="transform">Transformation to apply to the brush.</param>
        /// <returns>
        /// The created <see cref="ILinearGradientBrush"/> object.
        /// </returns>
        /// <exception cref="ArgumentException">opacity is not between 0 and 1.</exception>
        public static ILinearGradientBrush CreateLinearGradientBrush(
            this IDeviceContext deviceContext,
            Point2Float startPoint,
            Point2Float endPoint,
            IGradientStopCollection gradientStopCollection,
            float opacity = 1,
            in Matrix3x2Float? transform = null)
        {
            Validate.IsNotNull(deviceContext);

            // The start and end points are in brush space, before the brush transform is applied.
            return deviceContext.CreateLinearGradientBrush(
                new LinearGradientBrushProperties(startPoint, endPoint),
                new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity),
                gradientStopCollection);
        }

        /// <summary>
        /// Creates a <see cref="IRadialGradientBrush"/> with the specified gradient stops.
        /// </summary>
        /// <param name="deviceContext">The device context to create the radial gradient brush for.</param>
        /// <param name="center">The center of the ellipse in local coordinate space.</param>
        /// <param name="gradientOriginOffset">The gradient origin offset in local coordinate space.</param>
        /// <param name="radiusX">The radius on the x-axis of the ellipse in local coordinate space.</param>
        /// <param name="radiusY">The radius on the y-axis of the ellipse in local coordinate space.</param>
        /// <param name="gradientStopCollection">The gradient stops of the radial gradient brush.</param>
        /// <param name="opacity">The opacity value to apply for the brush in range 0 to 1.</param>
        /// <param name="transform">Transformation to apply to the brush.</param>
        /// <returns>
        /// The created <see cref="IRadialGradientBrush"/> object.
        /// </returns>
        /// <exception cref="ArgumentException">opacity is not between 0 and 1.</exception>
        public static IRadialGradientBrush CreateRadialGradientBrush(
            this IDeviceContext deviceContext,
            Point2Float center,
            Point2Float gradientOriginOffset,
            float radiusX,
            float radiusY,
            IGradientStopCollection gradientStopCollection,
            float opacity = 1,
            in Matrix3x2Float? transform = null)
        {
            Validate.IsNotNull(deviceContext);

            // The origin offset is relative to the center. For example, center (50, 50) with
            // offset (10, 0) puts the gradient origin at (60, 50).
            return deviceContext.CreateRadialGradientBrush(
                new RadialGradientBrushProperties(center, gradientOriginOffset, radiusX, radiusY),
                new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity),
                gradientStopCollection);
        }

        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> which shares data with the passed <see cref="IBitmap"/>.
        /// </summary>
        /// <param name="deviceContext">The device context to create to a device-dependent resource for.</param>
        /// <param name="bitmap">The bitmap that is the source.</param>
        /// <param name="properties">The options to use on the new bitmap, and the DPI and pixel format to treat the input bitmap as.</param>
        /// <returns>
        /// The created and initialized <see cref="IDeviceBitmap"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        /// <exception cref="Direct2DLargeBitmapsNotSupportedException">The size of the bitmap is too large to be supported.</exception>
        public static IDeviceBitmap CreateSharedBitmap(
            this IDeviceContext deviceContext,
            IBitmap bitmap,
            in SharedBitmapProperties? properties = null)
        {
            // Both arguments are checked together, so one Check call reports every null argument.
            Validate.Begin()
                .IsNotNull(deviceContext)
                .IsNotNull(bitmap)
                .Check();

            // The read lock lasts only until this method returns, which is after
            // CreateSharedBitmap has run.
            using var bitmapLock = bitmap.LockFast(BitmapLockOptions.Read);
            return deviceContext.CreateSharedBitmap(bitmapLock.Ref, properties);
        }

        /// <summary>
        /// Creates a shared <see cref="IDeviceBitmap"/> from a region of an <see cref="IBitmap"/>.
        /// </summary>
        /// <param name="deviceContext">The device context to create a device-dependent resource for.</param>
        /// <param name="bitmap">The source bitmap.</param>
        /// <param name="rect">In device pixels.</param>
        /// <param name="properties">The properties of the shared Direct2D bitmap.</param>
        /// <returns>
        /// An initialized <see cref="IDeviceBitmap"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the bitmap.</exception>
        /// <exception cref="Direct2DLargeBitmapsNotSupportedException">The size of the bitmap is too large to be supported.</exception>
        public static IDeviceBitmap CreateSharedBitmap(
            this IDeviceContext deviceContext,
            IBitmap bitmap,
            RectInt32 rect,
            in SharedBitmapProperties? properties = null)
        {
            Validate.Begin()
                .IsNotNull(deviceContext)
                .IsNotNull(bitmap)
                .Check();

            // Only the rect region is locked and passed on, so the shared bitmap covers that
            // region and not the whole source.
            using var bitmapLock = bitmap.LockFast(rect, BitmapLockOptions.Read);
            return deviceContext.CreateSharedBitmap(bitmapLock.Ref, properties);
        }

        /// <summary>
        /// Creates an <see cref="ISolidColorBrush"/> with the specified color.
        /// </summary>
        /// <param name="deviceContext">The device context to create the solid color brush for.</param>
        /// <param name="color">The color of the brush.</param>
        /// <param name="opacity">The opacity value of the brush that is multiplied by the opacity to the basic brush class Opacity.</param>
        /// <param name="transform">Transformation matrix to apply to the brush.</param>
        /// <returns>
        /// The created <see cref="ISolidColorBrush"/> object.
        /// </returns>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when creating the solid color brush.</exception>
        /// <exception cref="ArgumentException">opacity is not between 0 and 1.</exception>
        public static ISolidColorBrush CreateSolidColorBrush(
            this IDeviceContext deviceContext,
            ColorRgba128Float color,
            float opacity = 1,
            in Matrix3x2Float? transform = null)
        {
            Validate.IsNotNull(deviceContext);

            // A null transform becomes the identity. The opacity multiplies the alpha of the
            // color.
            return deviceContext.CreateSolidColorBrush(color, new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity));
        }

        internal static ISvgDocument CreateSvgDocument(this IDeviceContext deviceContext)
        {
            // An empty document with an unbounded viewport. No size is inferred because there is
            // no root size to read.
            return deviceContext.CreateSvgDocument(null, SizeFloat.PositiveInfinity);
        }

        internal static ISvgDocument CreateSvgDocument(this IDeviceContext deviceContext, Stream inputXmlStream)
        {
            // The document is first parsed with an infinite viewport. The real viewport is set
            // below from the root element's own size.
            ISvgDocument document = deviceContext.CreateSvgDocument(inputXmlStream, SizeFloat.PositiveInfinity);

            // The root element is disposed once its size has been read. The document itself is
            // returned to the caller, who owns it.
            using (var root = document.GetRoot())
            {
                float width;
                float height;

                // The root's width and height attributes are tried first.
                try
                {
                    SvgLength lwidth = root.GetAttributeValue<SvgLength>("width", SvgAttributePodType.Length);
                    SvgLength lheight = root.GetAttributeValue<SvgLength>("height", SvgAttributePodType.Length);
                    // Only the numeric value is taken, so the length's unit is dropped. For
                    // example, width="10cm" becomes 10.
                    width = lwidth.Value;
                    height = lheight.Value;
                }
                catch (ArgumentException)
                {
                    // When width or height cannot be read as a length, the viewBox size is used.
                    // For example, viewBox "0 0 24 24" gives 24 by 24. If the viewBox is also
                    // unreadable, that exception reaches the caller.
                    RectFloat viewBox = root.GetAttributeValue<RectFloat>("viewBox", SvgAttributePodType.ViewBox);
                    width = viewBox.Width;
                    height = viewBox.Height;
                }

                // The viewport is set from whichever source succeeded, so rendering is sized to
                // the document rather than left unbounded.
                document.ViewportSize = new SizeFloat(width, height);
            }

            return document;
        }

        /// <summary>
        /// Draws an image to a rectangle specified.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="targetRect">The target rectangle in local space.</param>
        /// <param name="imageRect">An optional source rectangle in local space.</param>
        /// <param name="interpolationMode">The interpolation mode to use.</param>
        /// <param name="compositeMode">The method used to blend overlapping samples.</param>
        public static void DrawImage(
            this IDeviceContext deviceContext,
            IDeviceImage image,
            RectFloat targetRect,
            in RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            Validate.IsNotNull(deviceContext);

            // Without an explicit source rectangle, the image's local bounds under the current
            // context state set the size to match.
            RectFloat localRect = imageRect ?? deviceContext.GetImageLocalBounds(image);

            // Equal sizes need no scaling, so the image is drawn at the target location with no
            // transform pushed.
            if (localRect.Size == targetRect.Size)
            {
                deviceContext.DrawImage(image, targetRect.Location, imageRect, interpolationMode, compositeMode);
            }
            else
            {
                // The factors per axis map the source size onto the target size. For example,
                // source 100×50 into target 200×200 gives a scale of (2, 4).
                Vector2Float scale = new Vector2Float(targetRect.Width / localRect.Width, targetRect.Height / localRect.Height);

                // Scaling about the target location keeps that corner fixed, so the image starts
                // there and stretches to fill the target. The scope restores the transform after
                // the draw.
                using (deviceContext.UseScaleAtTransform(scale, targetRect.Location))
                {
                    deviceContext.DrawImage(image, targetRect.Location, imageRect, interpolationMode, compositeMode);
                }
            }
        }

        /// <summary>
        /// Draws the outline of a given <see cref="Ellipse"/> using the given brush and stroke style.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="center">The center point of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="brush">The brush to use to draw the ellipse's outline.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the ellipse.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawEllipse(this IDeviceContext deviceContext, Point2Float center, float radius, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // A circle is an ellipse with equal radii. The stroke is centered on the outline.
            deviceContext.DrawEllipse(new Ellipse(center, radius), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of a given <see cref="Ellipse"/> using the given brush and stroke style.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="center">The center point of the ellipse.</param>
        /// <param name="radiusX">The horizontal radius of the ellipse.</param>
        /// <param name="radiusY">The vertical radius of the ellipse.</param>
        /// <param name="brush">The brush to use to draw the ellipse's outline.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the ellipse.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawEllipse(
            this IDeviceContext deviceContext,
            Point2Float center,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The radii are half-axes. For example, radiusX 10 spans 20 units across.
            deviceContext.DrawEllipse(new Ellipse(center, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of a given <see cref="Ellipse"/> using the given brush and stroke style.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="centerX">The x coordinate of the center point of the circle.</param>
        /// <param name="centerY">The y coordinate of the center point of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="brush">The brush to use to draw the ellipse's outline.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the ellipse.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawEllipse(
            this IDeviceContext deviceContext,
            float centerX,
            float centerY,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The coordinate form builds the same circle as the point overload.
            deviceContext.DrawEllipse(new Ellipse(centerX, centerY, radius), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of a given <see cref="Ellipse"/> using the given brush and stroke style.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="centerX">The x coordinate of the center point of the ellipse.</param>
        /// <param name="centerY">The y coordinate of the center point of the ellipse.</param>
        /// <param name="radiusX">The horizontal radius of the ellipse.</param>
        /// <param name="radiusY">The vertical radius of the ellipse.</param>
        /// <param name="brush">The brush to use to draw the ellipse's outline.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the ellipse.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawEllipse(
            this IDeviceContext deviceContext,
            float centerX,
            float centerY,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The center and both radii are passed straight through to the Ellipse constructor.
            deviceContext.DrawEllipse(new Ellipse(centerX, centerY, radiusX, radiusY), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of a given <see cref="Ellipse"/> using the given brush and stroke style.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="bounds">The bounding rectangle of the ellipse.</param>
        /// <param name="brush">The brush to use to draw the ellipse's outline.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the ellipse.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawEllipse(this IDeviceContext deviceContext, RectFloat bounds, IDeviceBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The ellipse is inscribed in bounds. For example, a 40×20 rectangle gives radii of 20
            // and 10.
            deviceContext.DrawEllipse(new Ellipse(bounds), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws a line to the render target.
        /// </summary>
        /// <param name="deviceContext">The device context to use.</param>
        /// <param name="x1">The x coordinate of the start point of the line.</param>
        /// <param name="y1">The y coordinate of the start point of the line.</param>
        /// <param name="x2">The x coordinate of the end point of the line.</param>
        /// <param name="y2">The y coordinate of the end point of the line.</param>
        /// <param name="brush">The brush to use when drawing the line.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the line.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawLine(
            this IDeviceContext deviceContext,
            float x1,
            float y1,
            float x2,
            float y2,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The coordinates are paired into start and end points. The stroke width and style
            // pass through unchanged.
            deviceContext.DrawLine(new Point2Float(x1, y1), new Point2Float(x2, y2), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rectangle.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangle.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The location is the top-left corner. The stroke straddles the rectangle's edge.
            deviceContext.DrawRectangle(new RectFloat(location, size), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rectangle.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangle.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The rectangle is built from the coordinates plus the size, then forwarded.
            deviceContext.DrawRectangle(new RectFloat(x, y, size), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rectangle.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangle.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The width and height extend from the top-left location.
            deviceContext.DrawRectangle(new RectFloat(location, width, height), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rectangle.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangle.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style; null is valid, and will use a simple solid line with square edges.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // All four coordinates form the rectangle passed to the core drawing call.
            deviceContext.DrawRectangle(new RectFloat(x, y, width, height), brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="rect">Coordinates of the rounded rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            RectFloat rect,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // A single radius is used for both corner axes.
            RoundedRect roundedRect = new RoundedRect(rect, radius);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The rounded rectangle is built from location, size and one radius for both axes.
            RoundedRect roundedRect = new RoundedRect(location, size, radius);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The coordinates and size are combined with one corner radius.
            RoundedRect roundedRect = new RoundedRect(x, y, size, radius);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // The location, width and height take one radius used for both axes.
            RoundedRect roundedRect = new RoundedRect(location, width, height, radius);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rounded rectangle.</param>
        /// <param name="height">The height of the rounded rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            float radius,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // A single corner radius is applied to both axes of each corner.
            RoundedRect roundedRect = new RoundedRect(x, y, width, height, radius);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="rect">Coordinates of the rounded rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            RectFloat rect,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // Separate radii give elliptical corners. For example, 10 and 5 make corners twice as
            // wide as they are tall.
            RoundedRect roundedRect = new RoundedRect(rect, radiusX, radiusY);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners on a rectangle given by location and size.
            RoundedRect roundedRect = new RoundedRect(location, size, radiusX, radiusY);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners on a rectangle given by coordinates and size.
            RoundedRect roundedRect = new RoundedRect(x, y, size, radiusX, radiusY);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners on a rectangle given by location, width and height.
            RoundedRect roundedRect = new RoundedRect(location, width, height, radiusX, radiusY);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws the outline of the specified rounded rectangle using the given brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush to use for drawing the lines of the rectangles.</param>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">The line stroke style, or null if no stroke style is desired.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the rectangle.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="strokeWidth"/> is less than 0 or greater than or equal to infinity.
        /// </exception>
        public static void DrawRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            float radiusX,
            float radiusY,
            IDeviceBrush brush,
            float strokeWidth = 1,
            IStrokeStyle? strokeStyle = null)
        {
            Validate.IsNotNull(deviceContext);

            // Every component is given explicitly. Each corner uses radiusX horizontally and
            // radiusY vertically.
            RoundedRect roundedRect = new RoundedRect(x, y, width, height, radiusX, radiusY);
            deviceContext.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// Draws a string of text specified within a given <see cref="RectFloat"/> with the given defaults for brush
        /// and formatting.
        /// </summary>
        /// <param name="deviceContext">The render target to use for drawing.</param>
        /// <param name="text">The string to draw.</param>
        /// <param name="textFormat">The formatting to use for the string.</param>
        /// <param name="layoutTopLeft">The text rectangle's top-left origin.</param>
        /// <param name="layoutSize">The text rectangle's size.</param>
        /// <param name="defaultFillBrush">The brush used to fill the text.</param>
        /// <param name="options">Indicates whether text should be snapped to pixel boundaries and if color
        /// glyph data should be used.</param>
        /// <param name="measuringMode">The method used for measuring text.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="options"/> is not a valid <see cref="DrawTextOptions"/> value.
        /// <para>-or-</para>
        /// <paramref name="measuringMode"/> is not a valid <see cref="TextMeasuringMode"/> value.
        /// </exception>
        public static void DrawText(
            this IDeviceContext deviceContext,
            string text,
            ITextFormat textFormat,
            Point2Float layoutTopLeft,
            SizeFloat layoutSize,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            Validate.IsNotNull(deviceContext);

            // The layout rectangle is built from the top-left corner and size. Text is laid out
            // within it, subject to the format's wrapping and trimming.
            deviceContext.DrawText(
                text,
                textFormat,
                new RectFloat(layoutTopLeft, layoutSize),
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// Draws a string of text specified within a given <see cref="RectFloat"/> with the given defaults for brush
        /// and formatting.
        /// </summary>
        /// <param name="deviceContext">The render target to use for drawing.</param>
        /// <param name="text">The string to draw.</param>
        /// <param name="textFormat">The formatting to use for the string.</param>
        /// <param name="layoutTopLeft">The text rectangle's top-left origin.</param>
        /// <param name="layoutWidth">The text rectangle's width.</param>
        /// <param name="layoutHeight">The text rectangle's height.</param>
        /// <param name="defaultFillBrush">The brush used to fill the text.</param>
        /// <param name="options">Indicates whether text should be snapped to pixel boundaries and if color
        /// glyph data should be used.</param>
        /// <param name="measuringMode">The method used for measuring text.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="options"/> is not a valid <see cref="DrawTextOptions"/> value.
        /// <para>-or-</para>
        /// <paramref name="measuringMode"/> is not a valid <see cref="TextMeasuringMode"/> value.
        /// </exception>
        public static void DrawText(
            this IDeviceContext deviceContext,
            string text,
            ITextFormat textFormat,
            Point2Float layoutTopLeft,
            float layoutWidth,
            float layoutHeight,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            Validate.IsNotNull(deviceContext);

            // The layout box is built from the origin and explicit dimensions.
            deviceContext.DrawText(
                text,
                textFormat,
                new RectFloat(layoutTopLeft, layoutWidth, layoutHeight),
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// Draws a string of text specified within a given <see cref="RectFloat"/> with the given defaults for brush
        /// and formatting.
        /// </summary>
        /// <param name="deviceContext">The render target to use for drawing.</param>
        /// <param name="text">The string to draw.</param>
        /// <param name="textFormat">The formatting to use for the string.</param>
        /// <param name="layoutX">The x-coordinate of text rectangle's top-left origin.</param>
        /// <param name="layoutY">The y-coordinate of text rectangle's top-left origin.</param>
        /// <param name="layoutSize">The text rectangle's size.</param>
        /// <param name="defaultFillBrush">The brush used to fill the text.</param>
        /// <param name="options">Indicates whether text should be snapped to pixel boundaries and if color
        /// glyph data should be used.</param>
        /// <param name="measuringMode">The method used for measuring text.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="options"/> is not a valid <see cref="DrawTextOptions"/> value.
        /// <para>-or-</para>
        /// <paramref name="measuringMode"/> is not a valid <see cref="TextMeasuringMode"/> value.
        /// </exception>
        public static void DrawText(
            this IDeviceContext deviceContext,
            string text,
            ITextFormat textFormat,
            float layoutX,
            float layoutY,
            SizeFloat layoutSize,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            Validate.IsNotNull(deviceContext);

            // The layout box is built from coordinates plus size.
            deviceContext.DrawText(
                text,
                textFormat,
                new RectFloat(layoutX, layoutY, layoutSize),
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// Draws a string of text specified within a given <see cref="RectFloat"/> with the given defaults for brush
        /// and formatting.
        /// </summary>
        /// <param name="deviceContext">The render target to use for drawing.</param>
        /// <param name="text">The string to draw.</param>
        /// <param name="textFormat">The formatting to use for the string.</param>
        /// <param name="layoutX">The x-coordinate of text rectangle's top-left origin.</param>
        /// <param name="layoutY">The y-coordinate of text rectangle's top-left origin.</param>
        /// <param name="layoutWidth">The text rectangle's width.</param>
        /// <param name="layoutHeight">The text rectangle's height.</param>
        /// <param name="defaultFillBrush">The brush used to fill the text.</param>
        /// <param name="options">Indicates whether text should be snapped to pixel boundaries and if color
        /// glyph data should be used.</param>
        /// <param name="measuringMode">The method used for measuring text.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="options"/> is not a valid <see cref="DrawTextOptions"/> value.
        /// <para>-or-</para>
        /// <paramref name="measuringMode"/> is not a valid <see cref="TextMeasuringMode"/> value.
        /// </exception>
        public static void DrawText(
            this IDeviceContext deviceContext,
            string text,
            ITextFormat textFormat,
            float layoutX,
            float layoutY,
            float layoutWidth,
            float layoutHeight,
            IDeviceBrush defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont,
            TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
        {
            Validate.IsNotNull(deviceContext);

            // All four coordinates are packed into the layout rectangle.
            deviceContext.DrawText(
                text,
                textFormat,
                new RectFloat(layoutX, layoutY, layoutWidth, layoutHeight),
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// Draws a text layout object.
        /// </summary>
        /// <param name="deviceContext">The render target to use for drawing.</param>
        /// <param name="originX">The x value of the upper left corner of the text origin in device-independent pixels.</param>
        /// <param name="originY">The y value of the upper left corner of the text origin in device-independent pixels.</param>
        /// <param name="textLayout">The text layout to draw.</param>
        /// <param name="defaultFillBrush">The brush used to fill the text.</param>
        /// <param name="options">Indicates whether text should be snapped to pixel boundaries and if color
        /// glyph data should be used.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when drawing the string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="options"/> is not a valid <see cref="DrawTextOptions"/> value.
        /// </exception>
        public static void DrawTextLayout(
            this IDeviceContext deviceContext,
            float originX,
            float originY,
            ITextLayout textLayout,
            IDeviceBrush? defaultFillBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            Validate.IsNotNull(deviceContext);

            // The origin is the layout's top-left corner. A null default brush is allowed by this
            // signature.
            deviceContext.DrawTextLayout(new Point2Float(originX, originY), textLayout, defaultFillBrush, options);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="Ellipse"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="center">The center point of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="brush">The brush used to fill the interior of the ellipse.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when painting the ellipse.</exception>
        public static void FillEllipse(
            this IDeviceContext deviceContext,
            Point2Float center,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Fills the circle with equal radii. No stroke is involved.
            deviceContext.FillEllipse(new Ellipse(center, radius), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="Ellipse"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="center">The center point of the ellipse.</param>
        /// <param name="radiusX">The horizontal radius of the ellipse.</param>
        /// <param name="radiusY">The vertical radius of the ellipse.</param>
        /// <param name="brush">The brush used to fill the interior of the ellipse.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when painting the ellipse.</exception>
        public static void FillEllipse(
            this IDeviceContext deviceContext,
            Point2Float center,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Fills the ellipse interior using separate half-axes.
            deviceContext.FillEllipse(new Ellipse(center, radiusX, radiusY), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="Ellipse"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="centerX">The x coordinate of the center point of the circle.</param>
        /// <param name="centerY">The y coordinate of the center point of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="brush">The brush used to fill the interior of the ellipse.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when painting the ellipse.</exception>
        public static void FillEllipse(
            this IDeviceContext deviceContext,
            float centerX,
            float centerY,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // A coordinate-based circle fill.
            deviceContext.FillEllipse(new Ellipse(centerX, centerY, radius), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="Ellipse"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="centerX">The x coordinate of the center point of the ellipse.</param>
        /// <param name="centerY">The y coordinate of the center point of the ellipse.</param>
        /// <param name="radiusX">The horizontal radius of the ellipse.</param>
        /// <param name="radiusY">The vertical radius of the ellipse.</param>
        /// <param name="brush">The brush used to fill the interior of the ellipse.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when painting the ellipse.</exception>
        public static void FillEllipse(
            this IDeviceContext deviceContext,
            float centerX,
            float centerY,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // A coordinate-based ellipse fill with separate radii.
            deviceContext.FillEllipse(new Ellipse(centerX, centerY, radiusX, radiusY), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="RectFloat"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the rectangle to fill.</param>
        /// <param name="size">The size of the rectangle to fill.</param>
        /// <param name="brush">The brush used to fill the interior of the rectangle.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // The rectangle is built from location and size, then filled.
            deviceContext.FillRectangle(new RectFloat(location, size), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="RectFloat"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="size">The size of the rectangle to fill.</param>
        /// <param name="brush">The brush used to fill the interior of the rectangle.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // The rectangle is built from coordinates and size, then filled.
            deviceContext.FillRectangle(new RectFloat(x, y, size), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="RectFloat"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the upper left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        /// <param name="brush">The brush used to fill the interior of the rectangle.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // The rectangle is built from location and dimensions, then filled.
            deviceContext.FillRectangle(new RectFloat(location, width, height), brush);
        }

        /// <summary>
        /// Paints the interior of the specified <see cref="RectFloat"/> with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        /// <param name="brush">The brush used to fill the interior of the rectangle.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // The rectangle is built from all four components, then filled.
            deviceContext.FillRectangle(new RectFloat(x, y, width, height), brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="rect">Coordinates of the rounded rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            RectFloat rect,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // One radius shapes both axes of every corner.
            RoundedRect roundedRect = new RoundedRect(rect, radius);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle to fill.</param>
        /// <param name="size">The size of the rectangle to fill.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Location, size and one corner radius.
            RoundedRect roundedRect = new RoundedRect(location, size, radius);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="size">The size of the rectangle to fill.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Coordinates, size and one corner radius.
            RoundedRect roundedRect = new RoundedRect(x, y, size, radius);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the upper left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rounded rectangle.</param>
        /// <param name="height">The height of the rounded rectangle.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Location, dimensions and one corner radius.
            RoundedRect roundedRect = new RoundedRect(location, width, height, radius);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        /// <param name="radius">Radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            float radius,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Coordinates, dimensions and one corner radius.
            RoundedRect roundedRect = new RoundedRect(x, y, width, height, radius);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="rect">Coordinates of the rounded rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            RectFloat rect,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners on a given rectangle.
            RoundedRect roundedRect = new RoundedRect(rect, radiusX, radiusY);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle to fill.</param>
        /// <param name="size">The size of the rounded rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            SizeFloat size,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners from location and size.
            RoundedRect roundedRect = new RoundedRect(location, size, radiusX, radiusY);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="size">The size of the rounded rectangle.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            SizeFloat size,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners from coordinates and size.
            RoundedRect roundedRect = new RoundedRect(x, y, size, radiusX, radiusY);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="location">The location of the outside top-left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            Point2Float location,
            float width,
            float height,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners from location and dimensions.
            RoundedRect roundedRect = new RoundedRect(location, width, height, radiusX, radiusY);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Paints the interior of the specified rounded rectangle with the specified brush.
        /// </summary>
        /// <param name="deviceContext">The device context to use for drawing.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">The width of the rectangle to fill.</param>
        /// <param name="height">The height of the rectangle to fill.</param>
        /// <param name="radiusX">Horizontal radius of the corners of the rounded rectangle.</param>
        /// <param name="radiusY">Vertical radius of the corners of the rounded rectangle.</param>
        /// <param name="brush">The brush used to fill the interiors of the rounded rectangles.</param>
        /// <exception cref="Direct2DInternalErrorException">There was an internal error when filling the rectangle.</exception>
        public static void FillRoundedRectangle(
            this IDeviceContext deviceContext,
            float x,
            float y,
            float width,
            float height,
            float radiusX,
            float radiusY,
            IDeviceBrush brush)
        {
            Validate.IsNotNull(deviceContext);

            // Elliptical corners, with every value explicit.
            RoundedRect roundedRect = new RoundedRect(x, y, width, height, radiusX, radiusY);
            deviceContext.FillRoundedRectangle(in roundedRect, brush);
        }

        /// <summary>
        /// Applies subsequent drawing operations to the specified layer, that applies the specified clip, optional
        /// geometric mask, anti-aliasing mode, opacity mask, opacity, and content bounds.
        /// </summary>
        /// <param name="contentBounds">The bounds of the content within the layer.</param>
        /// <param name="geometricMask">The geometry that defines the area of the layer that is displayed.
        /// Only the filled area of the geometry is displayed; the outline of the geometry and any areas outside the
        /// filled area are masked out. If this parameter is supplied, the layer is initialized from the content
        /// bounds and the geometric mask. This parameter is optional.</param>
        /// <param name="maskAntialiasMode">The geometric mask antialiasing mode.</param>
        /// <param name="maskTransform">The transform to apply to the geometric mask. The default is the identity.</param>
        /// <param name="opacity">The opacity factor of the layer.</param>
        /// <param name="opacityBrush">The opacity mask for the layer.</param>
        /// <param name="layerOptions">The options used if the layer has text.</param>
        /// <param name="layer">This is optional, created with <see cref="IDeviceContext.CreateLayer(in SizeFloat?)"/>.</param>
        /// <exception cref="Direct2DSurfaceTooLargeException">The supplied geometric mask is too large for the render target to support.</exception>
        public static void PushLayer(
            this IDeviceContext deviceContext,
            in RectFloat? contentBounds = null,
            IGeometry? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
            in Matrix3x2Float? maskTransform = null,
            float opacity = 1.0f,
            IDeviceBrush? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None,
            IDeviceLayer? layer = null)
        {
            Validate.IsNotNull(deviceContext);

            // This argument list matches the one in UseLayer. Change both together so the plain
            // and scoped forms push the same layer.
            var layerParams = new LayerParameters(
                in contentBounds,
                geometricMask,
                maskAntialiasMode,
                in maskTransform,
                opacity,
                opacityBrush,
                layerOptions);

            // Nothing pops this layer automatically. The caller must pop it, or use UseLayer to
            // get a scope that does.
            deviceContext.PushLayer(in layerParams, layer);
        }

        /// <summary>
        /// A convenience version of <see cref="PushLayer(IDeviceContext, in RectFloat?, IGeometry?, AntialiasMode, in Matrix3x2Float?, float, IDeviceBrush?, LayerOptions, IDeviceLayer?)"/>
        /// that returns a scope which pops the layer when disposed.
        /// </summary>
        /// <param name="contentBounds">The bounds of the content within the layer.</param>
        /// <param name="geometricMask">The geometry that defines the area of the layer that is displayed.
        /// Only the filled area of the geometry is displayed; the outline of the geometry and any areas outside the
        /// filled area are masked out. If this parameter is supplied, the layer is initialized from the content
        /// bounds and the geometric mask. This parameter is optional.</param>
        /// <param name="maskAntialiasMode">The geometric mask antialiasing mode.</param>
        /// <param name="maskTransform">The transform to apply to the geometric mask. The default is the identity.</param>
        /// <param name="opacity">The opacity factor of the layer.</param>
        /// <param name="opacityBrush">The opacity mask for the layer.</param>
        /// <param name="layerOptions">The options used if the layer has text.</param>
        /// <param name="layer">This is optional, created with <see cref="IDeviceContext.CreateLayer(in SizeFloat?)"/>.</param>
        /// <exception cref="Direct2DSurfaceTooLargeException">The supplied geometric mask is too large for the render target to support.</exception>
        public static PushLayerScope UseLayer(
            this IDeviceContext deviceContext,
            in RectFloat? contentBounds = null,
            IGeometry? geometricMask = null,
            AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
            in Matrix3x2Float? maskTransform = null,
            float opacity = 1.0f,
            IDeviceBrush? opacityBrush = null,
            LayerOptions layerOptions = LayerOptions.None,
            IDeviceLayer? layer = null)
        {
            Validate.IsNotNull(deviceContext);

            // Same parameter building as in PushLayer, kept in step with it.
            var layerParams = new LayerParameters(
                in contentBounds,
                geometricMask,
                maskAntialiasMode,
                in maskTransform,
                opacity,
                opacityBrush,
                layerOptions);

            // The scope pushes the layer now and pops it when disposed.
            return new PushLayerScope(deviceContext, in layerParams, layer);
        }

        /// <summary>
        /// Invokes an <see cref="IAnalysisEffect"/> across the entire image. The effect will be executed into a dummy
        /// device context within tracing events.
        /// </summary>
        /// <param name="deviceContext">The device context to draw into.</param>
        /// <param name="analysisEffect">The effect to run.</param>
        /// <exception cref="Direct2DInternalErrorException">There was a problem drawing the image.</exception>
        public static void RunAnalysisEffect(
            this IDeviceContext deviceContext,
            IAnalysisEffect analysisEffect)
        {
            Validate.IsNotNull(deviceContext);

            // The event name is built only while tracing is on. Otherwise an empty name is passed,
            // which avoids the string work.
            using (Systrace.BeginEvent(Systrace.IsTracing ? "RunAnalysisEffect(\"" + analysisEffect.GetValueString(DeviceEffectProperty.DisplayName) + "\")" : ""))
            {
                // A 1×1 floating-point context acts as a throwaway target. The effect produces its
                // results as a side effect of being drawn, so the target pixels are never read.
                using var dummyDeviceContext = deviceContext.CreateCompatibleDeviceContext(
                    null,
                    new SizeInt32(1, 1),
                    DevicePixelFormats.Prgba128Float);

                // Copying the caller's buffer precision keeps the analysis at the same precision
                // the caller would have used.
                dummyDeviceContext.EffectBufferPrecision = deviceContext.EffectBufferPrecision;

                // Cap the tile size so that the analysis runs in smaller increments.
                SizeInt32 maxSize = deviceContext.EffectTileSize;
                // Each dimension is capped at 2048 but never raised. For example, a caller tile
                // size of 4096×1024 becomes 2048×1024.
                SizeInt32 incrementalSize = new SizeInt32(int.Min(maxSize.Width, 2048), int.Min(maxSize.Height, 2048));
                dummyDeviceContext.EffectTileSize = incrementalSize;

                // Drawing happens between BeginDraw and EndDraw on the dummy context only. The
                // caller's context is not put into a drawing state.
                dummyDeviceContext.BeginDraw();
                // The single pixel is cleared before the effect draws into it.
                dummyDeviceContext.Clear();

                // A null target offset and source rectangle draw the whole effect output.
                // SourceCopy writes it without blending with the cleared pixel.
                dummyDeviceContext.DrawImage(analysisEffect, null, null, InterpolationMode.Linear, CompositeMode.SourceCopy);
                dummyDeviceContext.EndDraw();
            }
        }

        /// <summary>
        /// Returns the image's integer bounds and an opaque sub-rectangle, both measured by a
        /// helper effect.
        /// </summary>
        internal static (RectInt32 imageBounds, RectInt32 opaqueSubRect) GetImageLocalMeasurements(
            this IDeviceContext deviceContext,
            IDeviceImage image)
        {
            Validate.IsNotNull(image);

            // The measuring effect is bound to this context and disposed on return.
            using var measureEffect = new MeasureImageEffect(deviceContext);
            measureEffect.Properties.Input.Set(image, true);

            // The returned bounds are ignored. The call is made so the effect evaluates its input,
            // and its output properties are read afterwards.
            deviceContext.GetImageLocalBounds(measureEffect);

            // These values are read only after the bounds query above.
            RectInt32 imageBounds = measureEffect.Properties.OutputRect.GetValue();
            RectInt32 opaqueSubRect = measureEffect.Properties.OutputOpaqueSubRect.GetValue();

            return (imageBounds, opaqueSubRect);
        }

        /// <summary>
        /// Returns the device's feature support as reported by the properties of a helper effect.
        /// </summary>
        internal static unsafe (D3DFeatureLevel? maxDeviceFeatureLevel, bool supportsComputeShaders, bool supportsDoublePrecision)
            GetFeatures(
            this IDeviceContext deviceContext)
        {
            // The probing effect lives only for the duration of this method.
            using var getDeviceFeatureSupportEffect = new GetDeviceFeatureSupportEffect(deviceContext);
            // The feature level is nullable, so a null means no maximum level was reported.
            D3DFeatureLevel? maxDeviceFeatureLevel = getDeviceFeatureSupportEffect.Properties.MaximumSupportedFeatureLevel.GetValue();
            bool supportsComputeShaders = getDeviceFeatureSupportEffect.Properties.SupportsComputeShadersPlusRawAndStructuredBuffersViaShader4x.GetValue();
            bool supportsDoublePrecision = getDeviceFeatureSupportEffect.Properties.SupportsDoublePrecisionFloatShaderOps.GetValue();
            return (maxDeviceFeatureLevel, supportsComputeShaders, supportsDoublePrecision);
        }
    }
}
