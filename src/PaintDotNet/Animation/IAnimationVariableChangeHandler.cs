/*
 * Receives a variable's double value changes. The storyboard and the variable come as RefCreator
 * values, with the new value before the previous one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

// Members as forwarded by AnimationVariableChangeHandlerProxy.cs.
public interface IAnimationVariableChangeHandler
    : IObjectRef
{
    internal void OnValueChanged(RefCreator<IAnimationStoryboard> storyboard, RefCreator<IAnimationVariable> variable, double newValue, double previousValue);
}
