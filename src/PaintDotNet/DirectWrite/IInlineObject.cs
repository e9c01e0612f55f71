/*
 * Describes an object placed inline in laid-out text: the line-break conditions on each side, its
 * metrics and overhangs, and a Draw that renders it through a text renderer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.DirectWrite;

// Members as forwarded by DirectWrite.Proxies.cs.
public interface IInlineObject
    : IInternalImpl, IObjectRef
{
    BreakCondition BreakConditionAfter { get; }

    BreakCondition BreakConditionBefore { get; }

    InlineObjectMetrics Metrics { get; }

    OverhangMetrics OverhangMetrics { get; }

    void Draw(object? clientDrawingContext, ITextRenderer renderer, Point2Float origin, bool isSideways, bool isRightToLeft, IObjectRef? clientDrawingEffect);
}
