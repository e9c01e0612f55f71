using System;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationServiceProxy.cs. The manager, timer, transition factory and
// transition library members (Status and Time among them) come from the base interfaces, so
// AnimationService's static Status and Time can read them through Instance.
internal interface IAnimationService
    : IAnimationManager, IAnimationTimer, IAnimationTransitionFactory, IAnimationTransitionLibrary
{
    event ValueChangedEventHandler<AnimationManagerStatus> StatusChanged;

    AnimationMode ServiceMode { get; }
}
