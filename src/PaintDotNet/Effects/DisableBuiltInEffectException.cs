using System;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Thrown when a built-in effect has been disabled.
    /// </summary>
    internal sealed class DisableBuiltInEffectException : Exception
    {
        /// <summary>
        /// Carries no message or inner exception; its type alone signals that rendering stopped.
        /// </summary>
        public DisableBuiltInEffectException()
            : base()
        {
        }
    }
}
