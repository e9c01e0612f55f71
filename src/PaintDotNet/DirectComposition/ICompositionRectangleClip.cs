/*
 * Rectangle clip with four edges and an X and a Y radius for each corner, which gives rounded
 * corners. Each of the twelve values has two setters: a float that fixes the value, and an
 * animation that drives it over time. Because the type derives from ICompositionClip, it can be
 * passed to ICompositionVisual.SetClip.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition
{
    [NativeInterface<IDCompositionRectangleClip>]
    internal interface ICompositionRectangleClip
        : ICompositionClip
    {
        /// <summary>
        /// Edge setters come in pairs: the animation overload gives an animated value and the float
        /// overload gives a fixed one.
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
        /// The animated radius overloads take an animation, like the edge setters.
        /// </summary>
        void SetTopLeftRadiusX(ICompositionAnimation animation);

        /// <summary>
        /// Each corner radius is split into X and Y, so an elliptical corner needs both; for
        /// example, 8 and 4 give a corner twice as wide as it is tall.
        /// </summary>
        void SetTopLeftRadiusX(float radius);

        void SetTopLeftRadiusY(ICompositionAnimation animation);

        void SetTopLeftRadiusY(float radius);

        void SetTopRightRadiusX(ICompositionAnimation animation);

        void SetTopRightRadiusX(float radius);

        void SetTopRightRadiusY(ICompositionAnimation animation);

        void SetTopRightRadiusY(float radius);

        void SetBottomLeftRadiusX(ICompositionAnimation animation);

        void SetBottomLeftRadiusX(float radius);

        void SetBottomLeftRadiusY(ICompositionAnimation animation);

        void SetBottomLeftRadiusY(float radius);

        void SetBottomRightRadiusX(ICompositionAnimation animation);

        void SetBottomRightRadiusX(float radius);

        void SetBottomRightRadiusY(ICompositionAnimation animation);

        void SetBottomRightRadiusY(float radius);
    }
}
