/*
 * Composition result codes, each tagged with the exception type it maps to; Ok maps to null, so
 * success has no exception type, and the three failure codes are negative.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.DirectComposition
{
    internal enum CompositionError
        : int
    {
        [ExceptionMapping(null)]
        Ok = 0,

        [ExceptionMapping(typeof(SurfaceBeingRenderedException))]
        SurfaceBeingRendered = -2003302399,

        [ExceptionMapping(typeof(SurfaceNotBeingRenderedException))]
        SurfaceNotBeingRendered = -2003302398,

        [ExceptionMapping(typeof(WindowAlreadyComposedException))]
        WindowAlreadyComposed = -2003302400,
    }
}
