global using AnimationInterpolatorProxy = PaintDotNet.Animation.Proxies.IAnimationInterpolatorProxy; // the older name, in AnimationTransitionFromInterpolator
