using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationTimerProxy.cs.
public interface IAnimationTimer
    : IObjectRef
{
    bool IsEnabled { get; set; }

    AnimationSeconds Time { get; }
}
