/*
 * Exposes the edges and per-corner radii of a DirectComposition rectangle clip as methods, each
 * forwarding to the matching IDCompositionRectangleClip call. Every value has two overloads: a
 * float sets a fixed value, while an ICompositionAnimation binds an animation to it. Each method
 * opens a SelfHandle first, so the disposal check and the keep-alive bracket the native call, and
 * failure HRESULTs are raised through ThrowOnError. Corner radii are set per axis, so one corner
 * takes separate X and Y calls.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.Constants;
using static TerraFX.Interop.DirectX.DXGI_ALPHA_MODE;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.DirectComposition;

[ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionRectangleClip>]
internal unsafe partial class DCompositionRectangleClip : DCompositionClip, ICompositionRectangleClip
{
    /// <summary>
    /// The native pointer is passed up as IDCompositionClip; SelfHandle casts it back to the
    /// rectangle-clip interface for the calls below.
    /// </summary>
    public DCompositionRectangleClip(TerraFX.Interop.DirectX.IDCompositionRectangleClip* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionClip*)pObject)
    {
    }

    public void SetBottom(
        ICompositionAnimation animation)
    {
        // The handle is acquired before the animation is resolved, so a disposed clip fails before
        // any native animation reference is taken.
        using var self = AcquireSelfHandle();
        // Declared outside the try so the finally block can release whatever reference GetIUnknown
        // stores in it; it starts out null.
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            // Resolves the wrapper to its native animation interface; if this throws, the native
            // SetBottom is never reached and the finally block still runs.
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetBottom(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            // Runs after success or after either call throws, so the animation reference taken
            // above is released on every path.
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetBottom(
        float bottom)
    {
        using var self = AcquireSelfHandle();
        // The float is forwarded unchanged; no range check happens here, so any rejection comes
        // back as the native call's HRESULT.
        self.pDCompositionRectangleClip->SetBottom(bottom).ThrowOnError();
    }

    /// <summary>
    /// Sets only the horizontal radius of the bottom-left corner; an elliptical corner with radii 8
    /// and 4 needs SetBottomLeftRadiusX(8) and then SetBottomLeftRadiusY(4).
    /// </summary>
    public void SetBottomLeftRadiusX(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetBottomLeftRadiusX(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    /// <summary>
    /// Same fixed-value path as SetBottom(float): acquire the handle, make the native call, check
    /// the HRESULT.
    /// </summary>
    public void SetBottomLeftRadiusX(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetBottomLeftRadiusX(radius).ThrowOnError();
    }

    public void SetBottomLeftRadiusY(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetBottomLeftRadiusY(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetBottomLeftRadiusY(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetBottomLeftRadiusY(radius).ThrowOnError();
    }

    /// <summary>
    /// Bottom-right mirrors bottom-left: each axis of each of the four corners has its own setter,
    /// eight radius setters per overload kind.
    /// </summary>
    public void SetBottomRightRadiusX(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetBottomRightRadiusX(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetBottomRightRadiusX(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetBottomRightRadiusX(radius).ThrowOnError();
    }

    public void SetBottomRightRadiusY(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetBottomRightRadiusY(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetBottomRightRadiusY(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetBottomRightRadiusY(radius).ThrowOnError();
    }

    /// <summary>
    /// Edges are set independently, so nothing here keeps left below right; SetLeft(50) after
    /// SetRight(20) is passed on as-is.
    /// </summary>
    public void SetLeft(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetLeft(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetLeft(
        float left)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetLeft(left).ThrowOnError();
    }

    /// <summary>
    /// The animation wrapper is only borrowed: the reference taken here is dropped in finally, and
    /// whether the clip keeps its own reference is up to the native SetRight.
    /// </summary>
    public void SetRight(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetRight(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetRight(
        float right)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetRight(right).ThrowOnError();
    }

    /// <summary>
    /// SetTop and SetBottom together bound the clip vertically; like the other edges, each value
    /// goes straight to the native object.
    /// </summary>
    public void SetTop(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetTop(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetTop(
        float top)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetTop(top).ThrowOnError();
    }

    /// <summary>
    /// Horizontal radius of the top-left corner; its vertical radius goes through
    /// SetTopLeftRadiusY.
    /// </summary>
    public void SetTopLeftRadiusX(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetTopLeftRadiusX(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetTopLeftRadiusX(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetTopLeftRadiusX(radius).ThrowOnError();
    }

    public void SetTopLeftRadiusY(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        // A failing GetIUnknown throws before the native setter runs, so this call leaves the
        // corner's current value as it was.
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetTopLeftRadiusY(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetTopLeftRadiusY(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetTopLeftRadiusY(radius).ThrowOnError();
    }

    public void SetTopRightRadiusX(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetTopRightRadiusX(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    public void SetTopRightRadiusX(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetTopRightRadiusX(radius).ThrowOnError();
    }

    /// <summary>
    /// Any validation of the animation argument happens inside ComObject.GetIUnknown; this method
    /// adds none of its own.
    /// </summary>
    public void SetTopRightRadiusY(
        ICompositionAnimation animation)
    {
        using var self = AcquireSelfHandle();
        var pDCompositionAnimation = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionAnimation>);
        try
        {
            ComObject.GetIUnknown(animation, &pDCompositionAnimation).ThrowOnError();

            self.pDCompositionRectangleClip->SetTopRightRadiusY(pDCompositionAnimation).ThrowOnError();
        }
        finally
        {
            pDCompositionAnimation.Dispose();
        }
    }

    /// <summary>
    /// Like every float overload, this touches no managed state; the wrapper only forwards the
    /// value.
    /// </summary>
    public void SetTopRightRadiusY(
        float radius)
    {
        using var self = AcquireSelfHandle();
        self.pDCompositionRectangleClip->SetTopRightRadiusY(radius).ThrowOnError();
    }
}
