namespace PaintDotNet;

/// <summary>
/// How a memory allocator prepares a new buffer. The default zero-fills it; the callers that
/// overwrite every byte anyway ask to skip the fill. The callers name the same two choices in
/// several words, so each word stands here as an alias.
/// </summary>
[Flags]
public enum AllocationOptions
{
    /// <summary>The buffer is zero-filled.</summary>
    Default = 0,
    None = Default,
    ZeroFill = Default,
    Clear = Default,
    ClearContents = Default,

    /// <summary>The buffer may hold whatever the memory held before (no zero fill).</summary>
    ZeroFillNotRequired = 1,
    NoFill = ZeroFillNotRequired,
    DoNotZeroFillHint = ZeroFillNotRequired,
    UninitializedJunk = ZeroFillNotRequired,

    /// <summary>
    /// The memory will never hold code, so the allocator may deny execute access to it (virtual
    /// memory is committed with the data protection the caller asks for in any case).
    /// </summary>
    ExecuteMayBeDenied = 2,
}

public static class AllocationOptionsExtensions
{
    /// <summary>
    /// Memory is zero-filled unless the caller said the fill is not required.
    /// </summary>
    public static bool IsZeroFill(this AllocationOptions options)
    {
        return (options & AllocationOptions.ZeroFillNotRequired) == 0;
    }
}
