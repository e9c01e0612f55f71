/*
 * Draws a text caret as a filled black rectangle with a white hairline outline, plus a
 * compass-style move handle, on a canvas layer. The caret's opacity fades toward a target of 1 or
 * 0. That target is recomputed from the visibility, focus, form-active and blink flags whenever a
 * flag changes or the integer blink animation steps. The move handle is drawn through a repeating
 * opacity animation. Animations start when the layer becomes visible and stop when it is hidden,
 * and each setter invalidates only the canvas area it affects.
 */
using System;

using PaintDotNet;
using PaintDotNet.Animation;
using PaintDotNet.Canvas;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Tools.Media;
using PaintDotNet.UI.Media;
using System.Windows.Forms;

namespace PaintDotNet.Tools.Text;

internal sealed class TextCursorCanvasLayer : CanvasLayer, PaintDotNet.ObjectModel.IObjectChangedSink
{
	private bool isCursorBlinking = true;

	private bool isFocused = true;

	private const int outlineWidthDip = 1;

	private const double cursorOpacityFadeSeconds = 0.1;

	private const double defaultCursorBlinkIntervalSeconds = 0.3;

	private const double moveHandleOpacityPeriodSeconds = 2.0;

	/// <summary>
	/// These delegates are created once in the constructor, so each Invalidate call reuses the same
	/// instance instead of converting the method group again.
	/// </summary>
	private readonly CalculateInvalidCanvasRectCallback calculateInvalidCursorCanvasRect;

	private readonly CalculateInvalidCanvasRectCallback calculateInvalidMoveHandleCanvasRect;

	private RectDouble cursorBounds;

	private bool isCursorVisible;

	private bool isFormActive;

	private bool isMoveHandleVisible;

	private CompassHandleDrawing moveHandleDrawing;

	private PaintDotNet.Rendering.Point2Double moveHandleCanvasOffset;

	private AnimatedDouble cursorOpacityAnimation;

	private AnimatedInt32 cursorBlinkAnimation;

	private AnimatedDouble moveHandleOpacityAnimation;

	public RectDouble CursorBounds
	{
		get
		{
			return cursorBounds;
		}
		set
		{
			VerifyAccess();
			// Invalidating before and after the assignment repaints the old area, which erases the
			// caret there, and the new area, which draws it.
			if (!(value == cursorBounds))
			{
				InvalidateTextCursor();
				cursorBounds = value;
				InvalidateTextCursor();
			}
		}
	}

	public bool IsCursorVisible
	{
		get
		{
			return isCursorVisible;
		}
		set
		{
			VerifyAccess();
			if (value != isCursorVisible)
			{
				isCursorVisible = value;
				ReevaluateCursorOpacity();
			}
		}
	}

	public bool IsCursorBlinking
	{
		get
		{
			return isCursorBlinking;
		}
		set
		{
			VerifyAccess();
			if (value != isCursorBlinking)
			{
				isCursorBlinking = value;
				ReevaluateCursorOpacity();
				InvalidateMoveHandle();
			}
		}
	}

	public bool IsFocused
	{
		get
		{
			return isFocused;
		}
		set
		{
			VerifyAccess();
			if (value != isFocused)
			{
				isFocused = value;
				ReevaluateCursorOpacity();
			}
		}
	}

	public bool IsFormActive
	{
		get
		{
			return isFormActive;
		}
		set
		{
			VerifyAccess();
			if (value != isFormActive)
			{
				isFormActive = value;
				ReevaluateCursorOpacity();
				InvalidateMoveHandle();
			}
		}
	}

	public bool IsMoveHandleVisible
	{
		get
		{
			return isMoveHandleVisible;
		}
		set
		{
			VerifyAccess();
			if (value != isMoveHandleVisible)
			{
				isMoveHandleVisible = value;
				InvalidateMoveHandle();
			}
		}
	}

	private bool IsMoveHandleVisibleEffective
	{
		get
		{
			if (!IsMoveHandleVisible)
			{
				return false;
			}
			// The handle is hidden when the form is active and the caret is not blinking. For
			// example, IsMoveHandleVisible true, IsFormActive true and IsCursorBlinking false
			// yields false; the same flags with IsFormActive false yield true.
			if (IsFormActive && !IsCursorBlinking)
			{
				return false;
			}
			return true;
		}
	}

	public double MoveHandleRadius => moveHandleDrawing.Radius;

	public PaintDotNet.Rendering.Point2Double MoveHandleCanvasOffset
	{
		get
		{
			return moveHandleCanvasOffset;
		}
		set
		{
			VerifyAccess();
			if (value != moveHandleCanvasOffset)
			{
				// The handle's invalid rect is computed from the current offset, not from an
				// argument, so the old position must be invalidated before the field changes.
				InvalidateMoveHandle();
				moveHandleCanvasOffset = value;
				InvalidateMoveHandle();
			}
		}
	}

	public TextCursorCanvasLayer()
	{
		calculateInvalidCursorCanvasRect = CalculateInvalidCursorCanvasRect;
		calculateInvalidMoveHandleCanvasRect = CalculateInvalidMoveHandleCanvasRect;
		moveHandleDrawing = new CompassHandleDrawing();
		cursorOpacityAnimation = new AnimatedDouble(1.0);
		cursorOpacityAnimation.ValueChanged += OnCursorOpacityAnimationValueChanged;
		// Floor rounding turns the animated value into whole blink steps, which IsCursorBlinkOn
		// reads for parity.
		cursorBlinkAnimation = new AnimatedInt32(0, AnimationRoundingMode.Floor);
		cursorBlinkAnimation.ValueChanged += OnCursorBlinkAnimationValueChanged;
		moveHandleOpacityAnimation = new AnimatedDouble(1.0);
		moveHandleOpacityAnimation.ValueChanged += OnMoveHandleOpacityAnimationValueChanged;
		// This registers the layer to receive change notifications from the handle drawing.
		// Dispose removes the registration only on the disposing path.
		ChangeNotificationManager.AddChangedSink(moveHandleDrawing, this, null);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			ChangeNotificationManager.RemoveChangedSink(moveHandleDrawing, this, null);
		}
		DisposableUtil.Free(ref cursorOpacityAnimation, disposing);
		DisposableUtil.Free(ref cursorBlinkAnimation, disposing);
		DisposableUtil.Free(ref moveHandleOpacityAnimation, disposing);
		base.Dispose(disposing);
	}

	private void InvalidateTextCursor()
	{
		Invalidate(calculateInvalidCursorCanvasRect, CursorBounds);
	}

	private void InvalidateMoveHandle()
	{
		Invalidate(calculateInvalidMoveHandleCanvasRect, default(RectDouble));
	}

	private void ReevaluateCursorOpacity()
	{
		// The target is 1 only when every condition holds, including the blink being in its on
		// phase. A visible, focused caret in an active form that is not blinking gets 0.
		double num = ((IsCursorVisible && IsFocused && (!IsFormActive || IsCursorBlinking) && IsCursorBlinkOn()) ? 1.0 : 0.0);
		// Nothing is animated while the layer is hidden. Comparing against FinalValue keeps an
		// existing fade toward the same target from being restarted.
		if (IsVisible && cursorOpacityAnimation.FinalValue != num)
		{
			cursorOpacityAnimation.AnimateValueTo(num, 0.1, AnimationTransitionType.Accelerate);
		}
	}

	public bool IsPointTouchingMoveHandle(CanvasView canvasView, PaintDotNet.Rendering.Point2Double canvasPt)
	{
		VerifyAccess();
		// The hit test uses the same scaled and offset bounds that OnRender draws the handle into.
		return GetMoveHandleCanvasBounds(canvasView).Contains(canvasPt);
	}

	private RectDouble GetCursorOutlineRect(CanvasView canvasView, RectDouble cursorBounds)
	{
		double canvasHairWidth = canvasView.CanvasHairWidth;
		// The rect grows by one hair width per side, so the centered hairline stroke drawn on it
		// lies outside the black fill.
		return RectDouble.Inflate(cursorBounds, canvasHairWidth, canvasHairWidth);
	}

	private RectDouble GetMoveHandleCanvasBounds(CanvasView canvasView)
	{
		RectDouble rectDouble = moveHandleDrawing.Bounds;
		double canvasHairWidth = canvasView.CanvasHairWidth;
		// The drawing's own bounds are scaled by the hair width and then offset, matching the
		// translate-then-scale order used in OnRender.
		rectDouble = RectDouble.Scale(rectDouble, canvasHairWidth);
		return RectDouble.Offset(rectDouble, moveHandleCanvasOffset);
	}

	private void StartCursorBlinkAnimation()
	{
		double cursorBlinkIntervalSeconds = GetCursorBlinkIntervalSeconds();
		cursorBlinkAnimation.Value = 0;
		cursorBlinkAnimation.AnimateRawValue(delegate(IAnimationStoryboard storyboard, IAnimationVariable animationVariable)
		{
			// The linear transition runs over two blink intervals toward 2, so the floored value
			// is 0 for the first interval and 1 for the second. With a 0.53 s interval the period
			// is 1.06 s: the caret is on for 0.53 s, then off for 0.53 s.
			double num = cursorBlinkIntervalSeconds * 2.0;
			using IAnimationTransition veryLinearInterpolatedTransition = AnimationService.Instance.CreateLinearTransition(num, 2.0);
			AnimationStoryboard.InitializeRepeating(storyboard, animationVariable, -1, veryLinearInterpolatedTransition);
		}, 2.0);
	}

	private bool IsCursorBlinkOn()
	{
		// Even steps are the on phase and odd steps the off phase.
		return cursorBlinkAnimation.Value % 2 == 0;
	}

	private static double GetCursorBlinkIntervalSeconds()
	{
		int caretBlinkTime = SystemInformation.CaretBlinkTime;
		// SystemInformation.CaretBlinkTime is in milliseconds, so 500 becomes 0.5 s. Zero or
		// negative values fall back to 0.3 s.
		if (caretBlinkTime <= 0)
		{
			return 0.3;
		}
		return (double)caretBlinkTime / 1000.0;
	}

	private void StartMoveHandleOpacityAnimation()
	{
		// The value is reset to full opacity before the repeating custom-interpolated transition
		// with a 2 s period starts.
		moveHandleOpacityAnimation.Value = 1.0;
		moveHandleOpacityAnimation.AnimateRawValue(delegate(IAnimationStoryboard storyboard, IAnimationVariable animationVariable)
		{
			using MoveHandleOpacityInterpolator interpolator = new MoveHandleOpacityInterpolator(2.0);
			using IAnimationTransition transition = AnimationService.Instance.CreateTransition(interpolator);
			AnimationStoryboard.InitializeRepeating(storyboard, animationVariable, -1, transition);
		}, 1.0);
	}

	private RectDouble CalculateInvalidCursorCanvasRect(CanvasView canvasView, RectDouble canvasRect)
	{
		RectDouble cursorOutlineRect = GetCursorOutlineRect(canvasView, canvasRect);
		// This adds one canvas unit beyond the outline rect so the invalid area covers the whole
		// stroke.
		return RectDouble.Inflate(cursorOutlineRect, 1.0, 1.0);
	}

	private RectDouble CalculateInvalidMoveHandleCanvasRect(CanvasView canvasView, RectDouble canvasRect)
	{
		// The canvasRect argument is ignored; the bounds always come from the current offset and
		// the view's hair width.
		return RectDouble.Inflate(GetMoveHandleCanvasBounds(canvasView), 1.0, 1.0);
	}

	protected override void OnRender(IDrawingContext dc, RectDouble canvasClipRect, CanvasView canvasView)
	{
		RectDouble rectDouble = CursorBounds;
		RectDouble cursorOutlineRect = GetCursorOutlineRect(canvasView, rectDouble);
		double value = cursorOpacityAnimation.Value;
		// At zero opacity the caret is skipped entirely. Both brushes carry the same opacity, so
		// fill and outline fade together.
		if (value > 0.0)
		{
			dc.FillRectangle(rectDouble, SolidColorBrushCache.Get(canvasView.ColorContext.TranslateColor(SrgbColors.Black), value));
			double canvasHairWidth = canvasView.CanvasHairWidth;
			double strokeWidth = 1.0 * canvasHairWidth;
			dc.DrawRectangle(cursorOutlineRect, SolidColorBrushCache.Get(canvasView.ColorContext.TranslateColor(SrgbColors.White), value), strokeWidth);
		}
		// The handle is skipped when it is effectively hidden or lies entirely outside the clip
		// rect.
		if (!IsMoveHandleVisibleEffective || !GetMoveHandleCanvasBounds(canvasView).IntersectsWith(canvasClipRect))
		{
			return;
		}
		double value2 = moveHandleOpacityAnimation.Value;
		// A layer with the animated opacity is pushed only when the handle is partly transparent;
		// at full opacity the handle draws directly.
		using ((value2 < 1.0) ? dc.UseLayer(null, null, AntialiasMode.PerPrimitive, null, value2, null, LayerOptions.None) : default(PushLayerScope))
		{
			using (dc.UseTranslateTransform((Point2Float)moveHandleCanvasOffset))
			{
				using (dc.UseScaleTransform((float)canvasView.CanvasHairWidth))
				{
					moveHandleDrawing.Render(dc);
				}
			}
		}
	}

	protected override void OnIsVisibleChanged(bool oldValue, bool newValue)
	{
		// Both areas are invalidated on every visibility change, so the caret and handle are drawn
		// when shown and erased when hidden.
		InvalidateTextCursor();
		InvalidateMoveHandle();
		if (newValue)
		{
			StartCursorBlinkAnimation();
			StartMoveHandleOpacityAnimation();
		}
		else
		{
			cursorOpacityAnimation.StopAnimation();
			cursorBlinkAnimation.StopAnimation();
			moveHandleOpacityAnimation.StopAnimation();
		}
		// The opacity target is recomputed after the animations are started or stopped.
		ReevaluateCursorOpacity();
		base.OnIsVisibleChanged(oldValue, newValue);
	}

	private void OnCursorOpacityAnimationValueChanged(object? sender, AnimatedValueChangedEventArgs<double> e)
	{
		// Each fade step repaints the caret's invalid area at its new opacity.
		Invalidate(calculateInvalidCursorCanvasRect, CursorBounds);
	}

	private void OnCursorBlinkAnimationValueChanged(object? sender, AnimatedValueChangedEventArgs<int> e)
	{
		// Each blink step recomputes the target, which then fades over 0.1 s with an accelerating
		// transition.
		ReevaluateCursorOpacity();
	}

	private void OnMoveHandleOpacityAnimationValueChanged(object? sender, AnimatedValueChangedEventArgs<double> e)
	{
		InvalidateMoveHandle();
	}

	void PaintDotNet.ObjectModel.IObjectChangedSink.OnObjectChanged(object source, object sinkContext)
	{
		// Notifications are ignored after disposal, while the layer has no owner, or when the
		// source is some other object.
		if (!IsDisposed && Owner != null && source == moveHandleDrawing)
		{
			InvalidateMoveHandle();
		}
	}
}
