using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

/// <summary>
/// Declares no members beyond the constructor, which checks the wrapped library before wrapping it.
/// </summary>
public interface IAnimationTransitionLibrary
    : IObjectRef
{
}
