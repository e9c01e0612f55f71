using System;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Also acts as a cancellation token: stopping the route reports cancellation to code that only
    /// sees the token.
    /// </summary>
    internal class RoutedEventArgs
        : EventArgs
        , ICancellationToken
    {
        private RoutedEvent routedEvent;
        private DependencyObject source;
        private bool handled;

        // For a single event propagation, for a single routed event invocation,
        // this stays set. Causes the remaining handlers to be skipped.
        private bool isStopped;

        /// <summary>
        /// Gets the event that is associated with this event occurrence.
        /// </summary>
        public RoutedEvent RoutedEvent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => routedEvent;
        }

        /// <summary>
        /// Gets or sets a value that marks the routed event as handled, and that prevents routed events from reaching additional class handlers.
        /// </summary>
        public bool Handled
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => handled;

            // Setting Handled does not stop routing; only StopRouting sets the flag that skips the
            // remaining handlers.
            set => handled = value;
        }

        internal bool IsStopped
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => isStopped;
        }

        internal void StopRouting()
        {
            // One-way; nothing clears isStopped, so an args instance cannot resume routing.
            isStopped = true;
        }

        /// <summary>
        /// Gets the reference to the originating object that raised this routed event.
        /// </summary>
        public DependencyObject Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => source;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="RoutedEventArgs"/> class, using the supplied event identifier.
        /// </summary>
        /// <param name="routedEvent">An instance of the affiliated event.</param>
        public RoutedEventArgs(RoutedEvent routedEvent, DependencyObject source)
            : this(routedEvent, source, handled: false)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="RoutedEventArgs"/> class, using the supplied event identifier.
        /// Allows setting the <see cref="Handled"/> flag directly in constructor.
        /// </summary>
        /// <param name="routedEvent">An instance of the affiliated event.</param>
        public RoutedEventArgs(RoutedEvent routedEvent, DependencyObject source, bool handled)
        {
            // Both the event and the source are required, so Source is never null for a
            // constructed instance.
            Validate.Begin()
                .IsNotNull(routedEvent, nameof(routedEvent))
                .IsNotNull(source, nameof(source))
                .Check();

            this.routedEvent = routedEvent;
            this.source = source;
            this.handled = handled;
        }

        /// <summary>
        /// Cancellation means the route was stopped, not that it was handled.
        /// </summary>
        bool ICancellationToken.IsCancellationRequested => IsStopped;
    }
}
