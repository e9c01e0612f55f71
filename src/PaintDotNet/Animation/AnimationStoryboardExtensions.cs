namespace PaintDotNet.Animation;

/// <summary>
/// The throwing forms of the storyboard's Try methods: each throws the error the Try call reports.
/// </summary>
internal static class AnimationStoryboardExtensions
{
    public static void Abandon(this IAnimationStoryboard storyboard)
    {
        storyboard.TryAbandon().ThrowIfError();
    }
}
