namespace PaintDotNet.Animation;

/// <summary>
/// Raised by an animation timer when the frame rate falls below its threshold; the native timer
/// reports the frame rate it measured. The instance is pooled: handlers must not keep it.
/// </summary>
public sealed class RenderingTooSlowEventArgs
    : PooledEventArgs<RenderingTooSlowEventArgs, int>
{
    public RenderingTooSlowEventArgs()
    {
    }

    /// <summary>
    /// The frame rate the timer measured, in frames per second.
    /// </summary>
    public int FramesPerSecond => this.Value1;
}

public delegate void RenderingTooSlowEventHandler(object? sender, RenderingTooSlowEventArgs e);
