// The older name, in part 007's AnimationTransitionFromInterpolator, of part 003's proxy of an
// animation interpolator; it is pointed at that proxy rather than written a second time.
global using AnimationInterpolatorProxy = PaintDotNet.Animation.Proxies.IAnimationInterpolatorProxy;
