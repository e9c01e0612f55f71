namespace PaintDotNet.Runtime;

/// <summary>Why a trim is asked for, from the mildest to the most pressing.</summary>
public enum TrimMode
{
    /// <summary>Drop only what was kept for a short burst of work (e.g. pooled scratch buffers).</summary>
    TrimTransients,

    /// <summary>A full (generation 2) garbage collection has just run.</summary>
    Gen2,

    /// <summary>A routine trim, e.g. when the program goes idle.</summary>
    Normal,

    /// <summary>Memory is getting short: drop whatever can be rebuilt.</summary>
    Aggressive,

    /// <summary>Memory is low: drop every cache.</summary>
    Low,
}
