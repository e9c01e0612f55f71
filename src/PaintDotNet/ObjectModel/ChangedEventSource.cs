/*
 * A Freezable used purely as a source of Changed events: RaiseChangedEvent fires Changed through
 * WritePostscript, and IDeliverChangedEvent lets ChangeNotificationManager hand each delivery to
 * OnDeliverChangedEvent, which subclasses can override.
 */
using System.Windows;
using System.Windows.Threading;

namespace PaintDotNet.ObjectModel
{
    internal sealed class ChangedEventSource
        : ChangedEventSource<ChangedEventSource>
    {
        public ChangedEventSource()
        {
        }
    }

    internal abstract class ChangedEventSource<
        TDerived>
        : Freezable,
          IDeliverChangedEvent
        where TDerived : ChangedEventSource<TDerived>, new()
    {
        protected ChangedEventSource()
            : base()
        {
        }

        /// <summary>
        /// The TDerived constraint makes clones and frozen copies the derived type.
        /// </summary>
        protected sealed override Freezable CreateInstanceCore()
            => new TDerived();

        /// <summary>
        /// Raises the Changed event.
        /// </summary>
        public void RaiseChangedEvent() => WritePostscript();

        protected virtual void OnDeliverChangedEvent(IObjectChangedSink sink, object? sinkContext)
            => sink.OnObjectChanged(this, sinkContext);

        void IDeliverChangedEvent.DeliverChangedEvent(IObjectChangedSink sink, object? sinkContext)
            => OnDeliverChangedEvent(sink, sinkContext);
    }
}
