/*
 * Runs a drawing callback against a context made by a factory, making up to five attempts when the
 * failure is one of five exception types: out of memory, invalid display state, invalid handle,
 * recreate target or device removed. Between attempts it asks the device context's
 * BitmapDeviceContextSource, if there is one, to invalidate its device context, then waits for an
 * aggressive garbage-collecting cleanup. Any other exception propagates at once. The first
 * overload makes and frees a new drawing context on every attempt, and the value-returning
 * overload wraps it. The ref overload reuses device and drawing contexts owned by the caller and
 * rebuilds only the ones that were freed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.Direct2D1;

internal static class DrawingHelpers
{
    /// <summary>
    /// Number of attempts per call: both loops count i from 4 down to 0.
    /// </summary>
    private const int retryCount = 5;

    public static void DrawWithErrorHandling<TDrawingContext>(
        Func<TDrawingContext> drawingContextFactory, 
        Action<TDrawingContext> drawingCallback)
        where TDrawingContext : class, IDrawingContext
    {
        Validate.Begin()
            .IsNotNull(drawingContextFactory, nameof(drawingContextFactory))
            .IsNotNull(drawingCallback, nameof(drawingCallback))
            .Check();

        for(int i = retryCount - 1; i >= 0; --i)
        {
            // Reset on each attempt so that the finally block frees only this attempt's context,
            // and so that TryInvalidateDeviceContext gets null if the factory threw.
            TDrawingContext drawingContext = null;

            try
            {
                drawingContext = drawingContextFactory();
                drawingCallback(drawingContext);

                // Success leaves the loop, but the finally block still frees the context first.
                break;
            }
            catch (Exception ex)
            {
                if (ex is OutOfMemoryException
                    || ex is DisplayStateInvalidException
                    || ex is InvalidHandleException
                    || ex is RecreateTargetException
                    || ex is DeviceRemovedException)
                {
                    // Runs before the finally block frees the context, because it needs the live
                    // context to reach its device context.
                    TryInvalidateDeviceContext(drawingContext);
                    CleanupManager.RequestCleanup(CleanupMode.CollectGarbageAggressively);
                    // Blocks until the cleanup has finished, so the next attempt starts only after
                    // resources are released.
                    CleanupManager.WaitForPendingCleanup();
                }
                else
                {
                    // Rethrows with the original stack trace; the finally block still frees the
                    // context.
                    throw;
                }
            }
            finally
            {
                DisposableUtil.Free(ref drawingContext);
            }
        }
    }

    public static TResult DrawWithErrorHandling<TContext, TResult>(
        Func<TContext> contextFactory,
        Func<TContext, TResult> drawingCallback)
        where TContext : class, IDrawingContext
    {
        // Captured by the lambda below and written only when the callback returns.
        TResult result = default(TResult);

        DrawWithErrorHandling(
            contextFactory, 
            (TContext context) =>
            {
                result = drawingCallback(context);
            });

        return result;
    }

    /// <summary>
    /// The contexts passed by ref outlive the call. On success they stay in place for the next
    /// call. On a recoverable failure both are freed and set to null, and the next attempt rebuilds
    /// them.
    /// </summary>
    public static void DrawWithErrorHandling<TDeviceContext, TDrawingContext>(
        ref TDeviceContext deviceContext,
        Func<TDeviceContext> deviceContextFactory,
        ref TDrawingContext drawingContext,
        Func<TDeviceContext, TDrawingContext> drawingContextFactory,
        Action<TDrawingContext> drawingCallback,
        Action<TDrawingContext> drawingFinallyCallback)
        where TDeviceContext : class, IDeviceContext
        where TDrawingContext : class, IDrawingContext
    {
        Validate.Begin()
            .IsNotNull(deviceContextFactory, nameof(deviceContextFactory))
            .IsNotNull(drawingContextFactory, nameof(drawingContextFactory))
            .IsNotNull(drawingCallback, nameof(drawingCallback))
            // drawingFinallyCallback is optional
            .Check();

        for (int i = retryCount - 1; i >= 0; --i)
        {
            try
            {
                // A drawing context made from a device context that is gone cannot be reused, so
                // it is freed before the new device context is created.
                if (deviceContext is null)
                {
                    DisposableUtil.Free(ref drawingContext);
                    deviceContext = deviceContextFactory();
                }

                if (drawingContext is null)
                {
                    drawingContext = drawingContextFactory(deviceContext);
                }

                // The inner try makes drawingFinallyCallback run even when drawingCallback throws,
                // and it runs before the outer handler frees anything.
                try
                {
                    drawingCallback(drawingContext);
                }
                finally
                {
                    if (drawingFinallyCallback is not null)
                    {
                        drawingFinallyCallback(drawingContext);
                    }
                }

                break;
            }
            catch (Exception ex)
            {
                if (ex is OutOfMemoryException
                    || ex is DisplayStateInvalidException
                    || ex is InvalidHandleException
                    || ex is RecreateTargetException
                    || ex is DeviceRemovedException)
                {
                    // Needs the drawing context before it is freed; the drawing context is then
                    // freed before the device context it came from.
                    TryInvalidateDeviceContext(drawingContext);
                    DisposableUtil.Free(ref drawingContext);
                    DisposableUtil.Free(ref deviceContext);
                    CleanupManager.RequestCleanup(CleanupMode.CollectGarbageAggressively);
                    CleanupManager.WaitForPendingCleanup();
                }
                else
                {
                    throw;
                }
            }
        }
    }

    private static void TryInvalidateDeviceContext<TDrawingContext>(TDrawingContext drawingContext)
        where TDrawingContext : class, IDrawingContext
    {
        // Skips a null or already disposed context, for example when the factory threw before
        // returning one.
        if (drawingContext is not null && !drawingContext.IsDisposed)
        {
            // The device context obtained here is disposed when the using block ends.
            using (var deviceContext = drawingContext.GetDeviceContext())
            {
                var bitmapDeviceContextSource = BitmapDeviceContextSource.TryGetSource(deviceContext);

                if (bitmapDeviceContextSource is not null)
                {
                    bitmapDeviceContextSource.InvalidateDeviceContext();
                }
            }
        }
    }
}
