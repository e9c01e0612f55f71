/*
 * Holds one IAnimationFactory in a static field shared by all threads. Install can set it once,
 * and otherwise the Instance getter lazily stores UIAnimationFactory.Instance as the default. Both
 * write by compare-and-exchange against null, so the first write wins. Install must therefore run
 * before any read of Instance, or a different factory is refused.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Animation
{
    internal static class AnimationFactory
    {
        private static IAnimationFactory instance;

        internal static IAnimationFactory Instance
        {
            get
            {
                IAnimationFactory localInstance = Volatile.Read(in instance);

                if (localInstance is null)
                {
                    // CompareExchange returns the previous value. A null result means this thread
                    // stored the default, so the field is read again to get it.
                    localInstance = Interlocked.CompareExchange(ref instance, UIAnimationFactory.Instance, null);
                    localInstance ??= Volatile.Read(in instance);
                }

                return localInstance;
            }
        }

        /// <summary>
        /// Returns null until something is stored, and it never forces the default.
        /// </summary>
        internal static IAnimationFactory? InstalledInstance => Volatile.Read(in instance);

        internal static void Install(IAnimationFactory factory)
        {
            Validate.IsNotNull(factory, nameof(factory));

            IAnimationFactory? oldInstance = Interlocked.CompareExchange(ref instance, factory, null);

            // Installing the same object twice is allowed and does nothing.
            if (oldInstance is not null && !object.ReferenceEquals(oldInstance, factory))
            {
                throw new InvalidOperationException("A different animation factory is already in use");
            }
        }
    }
}
