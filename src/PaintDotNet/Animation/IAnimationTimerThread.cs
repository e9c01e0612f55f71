using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Animation;

/// <summary>
/// A timer thread that advances the animations on each tick before it raises <see cref="Tick"/>.
/// </summary>
internal interface IAnimationTimerThread
    : IObjectRef
{
    int IntervalMilliseconds { get; set; }

    bool IsEnabled { get; set; }

    TimerThreadResolutionOption ResolutionOption { get; set; }

    event TimerThreadTickEventHandler? Tick;
}
