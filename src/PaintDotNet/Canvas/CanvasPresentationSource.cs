using PaintDotNet.Direct2D1;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using System.Collections.Generic;
using Cursor = PaintDotNet.UI.Input.Cursor;
using PointerPoint = PaintDotNet.Input.PointerPoint;

namespace PaintDotNet.Canvas;

/// <summary>
/// The presentation source of a canvas: the visual tree over the canvas (the active tool's UI)
/// shown in the window of its host. Its composition target's coordinates are the host's client
/// pixels; the root visual maps them to canvas coordinates by its own transform. The host relays
/// the window's pointer input to <see cref="PrimaryPointerDevice"/> and its keys to
/// <see cref="PrimaryKeyboardDevice"/>, and draws the tree through <see cref="Render"/>.
/// </summary>
internal sealed class CanvasPresentationSource
    : PresentationSource,
      IDirect2DCompositionTargetHost
{
    private readonly ICanvasPresentationSourceHost host;
    private readonly Direct2DCompositionTarget compositionTarget;
    private readonly CanvasPointerDevice pointerDevice;
    private readonly WinFormsKeyboardDevice keyboardDevice;

    public CanvasPresentationSource(ICanvasPresentationSourceHost host)
    {
        ArgumentNullException.ThrowIfNull(host);
        this.host = host;
        this.compositionTarget = new Direct2DCompositionTarget(this);
        this.pointerDevice = new CanvasPointerDevice(this);
        this.keyboardDevice = new WinFormsKeyboardDevice(this);
    }

    public override CompositionTarget CompositionTarget => this.compositionTarget;

    public override PointerDevice PrimaryPointerDevice => this.pointerDevice;

    public CanvasPointerDevice CanvasPointerDevice => this.pointerDevice;

    public override KeyboardDevice PrimaryKeyboardDevice => this.keyboardDevice;

    public WinFormsKeyboardDevice WinFormsKeyboardDevice => this.keyboardDevice;

    protected override SizeDouble GetRootSize() => this.host.CanvasSize;

    protected override int? GetRefreshRate() => this.host.RefreshRate;

    public override bool RequestFocus() => this.host.RequestFocus();

    protected override void OnSetCursor(Cursor? cursor)
    {
        this.host.Cursor = cursor ?? Cursors.Arrow;
    }

    /// <summary>
    /// The host's canvas size changed: the root is laid out again.
    /// </summary>
    public void NotifyCanvasSizeChanged()
    {
        InvalidateRootSize();
    }

    /// <summary>
    /// Draws the visual tree into <paramref name="dc"/>, whose transform maps the host's client
    /// pixels to the device.
    /// </summary>
    public void Render(IDrawingContext dc, RectFloat clipRect)
    {
        this.compositionTarget.Render(dc, clipRect);
    }

    // The composition target in the host's window: device pixels are client pixels, and each
    // change of a visual asks the host to repaint.
    Matrix3x2Double IDirect2DCompositionTargetHost.MatrixFromDevice => Matrix3x2Double.Identity;

    Matrix3x2Double IDirect2DCompositionTargetHost.MatrixToDevice => Matrix3x2Double.Identity;

    void IDirect2DCompositionTargetHost.NotifyInvalidated(RectDouble targetBounds) => this.host.Update();
}

/// <summary>
/// The pointer of a canvas's presentation source, fed with the pointer events of the host's window
/// (positions in client pixels, as the pointer input processor gives them).
/// </summary>
internal sealed class CanvasPointerDevice
    : PointerDevice
{
    private static readonly (PointerButtons flag, PointerButton button)[] buttonMap =
    [
        (PointerButtons.Left, PointerButton.Left),
        (PointerButtons.Right, PointerButton.Right),
        (PointerButtons.Middle, PointerButton.Middle),
        (PointerButtons.XButton1, PointerButton.XButton1),
        (PointerButtons.XButton2, PointerButton.XButton2),
    ];

    public CanvasPointerDevice(PresentationSource presentationSource)
        : base(presentationSource)
    {
    }

    public void RelayEntered(PointerPoint point)
    {
        if (!this.IsEntered)
        {
            ProcessPointerEntered();
        }

        ProcessPointerMoved(point);
    }

    /// <summary>
    /// A move, with the points coalesced since the last one (the last of them is the point itself).
    /// </summary>
    public void RelayMoved(PointerPoint point, IReadOnlyList<PointerPoint> pointsHistory)
    {
        if (!this.IsEntered)
        {
            ProcessPointerEntered();
        }

        List<PointerPoint> points = new(pointsHistory.Count + 1);

        foreach (PointerPoint historyPoint in pointsHistory)
        {
            points.Add(historyPoint);
        }

        if (points.Count == 0 || points[^1] != point)
        {
            points.Add(point);
        }

        ProcessPointerMoved(point, points);
    }

    /// <summary>
    /// A press or release: the buttons down at the point are compared with those known, and each
    /// that changed is pressed or released.
    /// </summary>
    public void RelayButtons(PointerPoint point)
    {
        RelayEntered(point);

        foreach ((PointerButtons flag, PointerButton button) in buttonMap)
        {
            bool isDown = (point.Buttons & flag) != 0;
            bool wasDown = GetButtonState(button) == PointerButtonState.Pressed;

            if (isDown && !wasDown)
            {
                ProcessPointerPressed(button);
            }
            else if (!isDown && wasDown)
            {
                ProcessPointerReleased(button);
            }
        }
    }

    /// <summary>
    /// The pointer left the window: the buttons still down are released and capture is let go
    /// first, as leaving asks.
    /// </summary>
    public void RelayExited()
    {
        if (!this.IsEntered)
        {
            return;
        }

        foreach ((_, PointerButton button) in buttonMap)
        {
            if (GetButtonState(button) == PointerButtonState.Pressed)
            {
                ProcessPointerReleased(button);
            }
        }

        if (this.Captured is not null)
        {
            Capture(null!);
        }

        ProcessPointerExited();
    }
}
