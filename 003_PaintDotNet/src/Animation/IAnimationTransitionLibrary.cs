using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationTransitionLibraryProxy.cs.
public interface IAnimationTransitionLibrary
    : IObjectRef
{
}
