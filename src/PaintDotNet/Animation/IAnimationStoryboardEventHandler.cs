/*
 * Receives a storyboard's status changes and updates. The storyboard arrives as a RefCreator
 * rather than a plain reference, and the new status comes before the previous one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationStoryboardEventHandlerProxy.cs.
public interface IAnimationStoryboardEventHandler
    : IObjectRef
{
    internal void OnStatusChanged(RefCreator<IAnimationStoryboard> storyboard, AnimationStoryboardStatus newStatus, AnimationStoryboardStatus previousStatus);

    internal void OnUpdated(RefCreator<IAnimationStoryboard> storyboard);
}
