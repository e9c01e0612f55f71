using PaintDotNet.Interop;

namespace PaintDotNet.Animation;

/// <summary>
/// The throwing forms of the manager's Try methods: each throws the error the Try call reports.
/// </summary>
internal static class AnimationManagerExtensions
{
    public static IAnimationVariable CreateAnimationVariable(this IAnimationManager manager, double initialValue)
    {
        manager.TryCreateAnimationVariable(initialValue, out IAnimationVariable variable).ThrowIfError();
        return variable;
    }

    public static IAnimationStoryboard CreateStoryboard(this IAnimationManager manager)
    {
        manager.TryCreateStoryboard(out IAnimationStoryboard storyboard).ThrowIfError();
        return storyboard;
    }

    public static AnimationUpdateResult Update(this IAnimationManager manager, AnimationSeconds timeNow)
    {
        manager.TryUpdate(timeNow, out AnimationUpdateResult result).ThrowIfError();
        return result;
    }
}
