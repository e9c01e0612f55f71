using System;

namespace PaintDotNet.ComponentModel
{
    internal partial struct RefHandle<T>
    {
        /// <summary>
        /// The reference itself; throws ObjectDisposedException when the handle holds none.
        /// </summary>
        public readonly T Value => this.refT ?? throw new ObjectDisposedException(nameof(RefHandle<T>));
    }
}
