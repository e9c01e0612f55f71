using CommunityToolkit.HighPerformance;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    /// <summary>
    /// Each edge and corner radius can take either a fixed value or an animation.
    /// </summary>
    [NativeInterface<IDCompositionRectangleClip>]
    internal interface ICompositionRectangleClip
        : ICompositionClip
    {
        /// <summary>
        /// Edges are in the coordinate space of the visual the clip is attached to.
        /// </summary>
        void SetLeft(ICompositionAnimation animation);

        void SetLeft(float left);

        void SetTop(ICompositionAnimation animation);

        void SetTop(float top);

        void SetRight(ICompositionAnimation animation);

        void SetRight(float right);

        void SetBottom(ICompositionAnimation animation);

        void SetBottom(float bottom);

        /// <summary>
        /// The animated radius overloads take a rectangle clip, not an animation, unlike the edge
        /// setters.
        /// </summary>
        void SetTopLeftRadiusX(ICompositionRectangleClip animation);

        void SetTopLeftRadiusX(float radius);

        void SetTopLeftRadiusY(ICompositionRectangleClip animation);

        void SetTopLeftRadiusY(float radius);

        void SetTopRightRadiusX(ICompositionRectangleClip animation);

        void SetTopRightRadiusX(float radius);

        void SetTopRightRadiusY(ICompositionRectangleClip animation);

        void SetTopRightRadiusY(float radius);

        void SetBottomLeftRadiusX(ICompositionRectangleClip animation);

        void SetBottomLeftRadiusX(float radius);

        void SetBottomLeftRadiusY(ICompositionRectangleClip animation);

        void SetBottomLeftRadiusY(float radius);

        void SetBottomRightRadiusX(ICompositionRectangleClip animation);

        void SetBottomRightRadiusX(float radius);

        void SetBottomRightRadiusY(ICompositionRectangleClip animation);

        void SetBottomRightRadiusY(float radius);
    }
}
