/*
 * Composition surface that is drawn in update batches: BeginDraw opens a batch and returns a
 * drawing object of the requested type, and EndDraw closes it. SuspendDraw and ResumeDraw pause
 * and restart an open batch, and Scroll shifts the surface content.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionSurface>]
    [PreferDerivedInterface<ICompositionVirtualSurface>]
    internal interface ICompositionSurface
       : IObjectRef
    {
        /// <summary>
        /// updateOffset is where the top-left of the update rectangle lands in the returned object;
        /// a null updateRect asks for the whole surface.
        /// </summary>
        TUpdateObject BeginDraw<TUpdateObject>(
            in RectInt32? updateRect,
            out Point2Int32 updateOffset)
            where TUpdateObject : class, IObjectRef;

        void EndDraw();

        void SuspendDraw();

        void ResumeDraw();

        void Scroll(
            RectInt32 scrollRect,
            in RectInt32? clipRect,
            int offsetX,
            int offsetY);
    }
}
