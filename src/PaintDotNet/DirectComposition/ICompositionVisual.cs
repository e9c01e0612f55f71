/*
 * Node in the composition visual tree. Children can be added and removed, and each visual carries
 * content, a clip, an effect, offsets, a transform and rendering modes. The offsets have float and
 * animation setters, and the clip and transform accept either an object or a plain rectangle or
 * matrix.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionVisual>]
    [PreferDerivedInterface<ICompositionVisual2>]
    internal interface ICompositionVisual
        : IObjectRef
    {
        /// <summary>
        /// insertAbove places the new child above or below referenceVisual among its siblings.
        /// </summary>
        void AddVisual(
            ICompositionVisual visual,
            bool insertAbove,
            ICompositionVisual referenceVisual);

        void RemoveAllVisuals();

        void RemoveVisual(ICompositionVisual visual);

        void SetBitmapInterpolationMode(CompositionBitmapInterpolationMode interpolationMode);

        void SetBorderMode(CompositionBorderMode borderMode);

        void SetClip(ICompositionClip? clip);

        void SetClip(RectFloat rect);

        void SetCompositeMode(CompositionCompositeMode compositeMode);

        /// <summary>
        /// Content is an untyped IObjectRef, so either a surface or the IObjectRef from
        /// CreateSurfaceFromHwnd can be passed; null clears the content.
        /// </summary>
        void SetContent(IObjectRef? content);

        void SetEffect(ICompositionEffect? effect);

        void SetOffsetX(ICompositionAnimation animation);

        void SetOffsetX(float offsetX);

        void SetOffsetY(ICompositionAnimation animation);

        void SetOffsetY(float offsetY);

        void SetTransform(ICompositionTransform transform);

        void SetTransform(in Matrix3x2Float matrix);

        void SetTransformParent(ICompositionVisual? visual);
    }
}
