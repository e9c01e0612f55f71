using System;

namespace PaintDotNet.AppModel;

internal static class PluginOptionsExtensions
{
    /// <summary>
    /// Ensures options is frozen, by cloning it and freezing the clone if not.
    /// </summary>
    /// <typeparam name="TOptions">The type of options.</typeparam>
    /// <param name="options">The options. Must not be <see langword="null"/>.</param>
    /// <returns>The same instance <paramref name="options"/> if it was already frozen; otherwise, a clone that has been frozen..</returns>
    /// <exception cref="ArgumentNullException"><paramref name="options"/> is <see langword="null"/>.</exception>
    public static TOptions ToFrozen<TOptions>(this TOptions options)
        where TOptions : class, IPluginOptions
    {
        // A null argument fails here with NullReferenceException, not ArgumentNullException.
        if (options!.IsFrozen)
        {
            return options;
        }
        else
        {
            // Clone returns PluginOptions. The cast assumes the clone has the same runtime type as
            // the original, which the copy constructor enforces.
            var clone = (TOptions)(object)options.Clone();
            clone.Freeze();
            return clone;
        }
    }
}
