/*
 * Receives the manager's status changes, with the new status given before the previous one.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationManagerEventHandlerProxy.cs.
public interface IAnimationManagerEventHandler
    : IObjectRef
{
    internal void OnManagerStatusChanged(AnimationManagerStatus newStatus, AnimationManagerStatus previousStatus);
}
