/*
 * Receives a variable's integer value changes. The storyboard and the variable come as RefCreator
 * values, with the new value before the previous one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

// Members as forwarded by AnimationVariableIntegerChangeHandlerProxy.cs.
public interface IAnimationVariableIntegerChangeHandler
    : IObjectRef
{
    internal void OnIntegerValueChanged(RefCreator<IAnimationStoryboard> storyboard, RefCreator<IAnimationVariable> variable, int newValue, int previousValue);
}
