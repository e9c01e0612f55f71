using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationInterpolatorProxy.cs.
public interface IAnimationInterpolator
    : IObjectRef
{
}
