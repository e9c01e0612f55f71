/*
 * Routes events along a chain of sinks linked by RoutedEventParent and runs class handlers
 * registered per type. The routing strategy sets the order: tunnel goes from the topmost parent
 * down to the source, bubble goes from the source up, and direct reaches only the source. Each
 * delivery pushes a record on a per-thread stack and runs class handlers for the sink's type and
 * its base types. If the event is still unhandled and not stopped, the sink then receives it
 * itself. Registration and lookup share one lock.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;
using System.Threading;
using System.Runtime.CompilerServices;

namespace PaintDotNet.UI;

internal static class EventManager
{
    private static readonly Lock sync = new();

    /// <summary>
    /// Type -> RoutedEvent -> class handlers mapping
    /// </summary>
    private static readonly Dictionary<
        Type,
        Dictionary<RoutedEvent, List<(Delegate handler, bool handledEventsToo)>>
        > typeToClassHandlersMap = [];

    /// <summary>
    /// Each thread has its own stack, so raises nested inside handlers stack on top of the outer
    /// ones.
    /// </summary>
    private static readonly PdnThreadLocal<Stack<ActiveEventInfo>> activeEvents = new(
        "EventManager.activeEvents",
        () => new Stack<ActiveEventInfo>());

    public static void RegisterClassHandler(
        Type classType,
        RoutedEvent routedEvent,
        Delegate handler)
    {
        RegisterClassHandler(classType, routedEvent, handler, false);
    }

    /// <summary>
    /// Handlers accumulate, so registering the same delegate twice makes it run twice. A handler
    /// whose runtime type is not assignable to the event's handler type is rejected before any
    /// state changes.
    /// </summary>
    public static void RegisterClassHandler(
        Type classType,
        RoutedEvent routedEvent,
        Delegate handler,
        bool handledEventsToo)
    {
        Validate.Begin()
            .IsNotNull(classType)
            .IsNotNull(routedEvent)
            .IsNotNull(handler)
            .Check();

        if (!routedEvent.HandlerType.IsAssignableFrom(handler.GetType()))
        {
            throw new ArgumentException($"Incompatible runtime type. '{handler.GetType().FullName}' cannot be assigned to a '{routedEvent.HandlerType.FullName}'", nameof(handler));
        }

        using (sync.EnterScope())
        {
            if (!typeToClassHandlersMap.TryGetValue(classType, out Dictionary<RoutedEvent, List<(Delegate, bool)>>? routedEventToInfoMap))
            {
                routedEventToInfoMap = [];
                typeToClassHandlersMap.Add(classType, routedEventToInfoMap);
            }

            if (!routedEventToInfoMap.TryGetValue(routedEvent, out List<(Delegate, bool)>? list))
            {
                list = new List<(Delegate, bool)>(2);
                routedEventToInfoMap.Add(routedEvent, list);
            }

            list.Add((handler, handledEventsToo));
        }
    }

    /// <summary>
    /// Recursing to the top of the type hierarchy first makes base-class handlers run before
    /// derived ones, and each type's handlers run in registration order. The token is checked
    /// before and after each handler, so a stop ends the walk at once. The lock is held while
    /// handlers run.
    /// </summary>
    private static void ForEachClassHandler<TContext, TCancellationToken>(
        RoutedEvent routedEvent,
        Type classType,
        TContext context,
        TCancellationToken cancelToken,
        Action<TContext, Delegate, bool, TCancellationToken> action)
        where TCancellationToken : ICancellationToken
    {
        Validate.Begin()
            .IsNotNull(routedEvent)
            .IsNotNull(classType)
            .Check();

        Type? baseType = classType.BaseType;
        if (baseType != null)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            // Do our base class first.
            ForEachClassHandler(routedEvent, baseType, context, cancelToken, action);
        }

        if (cancelToken.IsCancellationRequested)
        {
            return;
        }

        using (sync.EnterScope())
        {
            if (!typeToClassHandlersMap.TryGetValue(classType, out Dictionary<RoutedEvent, List<(Delegate, bool handledEventsToo)>>? routedEventToInfoMap))
            {
                return;
            }

            if (!routedEventToInfoMap.TryGetValue(routedEvent, out List<(Delegate, bool handledEventsToo)>? list))
            {
                return;
            }

            for (int i = 0; i < list.Count; ++i)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }

                var handlerTuple = list[i];
                action(context, handlerTuple.Item1, handlerTuple.Item2, cancelToken);

                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// An args object that is already stopped is refused, as is a source that is not a sink; an
    /// unknown routing strategy raises an internal error.
    /// </summary>
    public static void Raise(RoutedEventArgs e)
    {
        Validate.IsNotNull(e);

        if (e.IsStopped)
        {
            throw new InvalidOperationException("Cannot raise a RoutedEventArgs with IsStopped=true");
        }

        if (e.Source is not IRoutedEventSink target)
        {
            throw new ArgumentException("e.Source does not supported RoutedEvents");
        }

        switch (e.RoutedEvent.RoutingStrategy)
        {
            case RoutingStrategy.Tunnel:
                RaiseTunnel(target, e);
                break;

            case RoutingStrategy.Bubble:
                RaiseBubble(target, e);
                break;

            case RoutingStrategy.Direct:
                RaiseDirect(target, e);
                break;

            default:
                throw new InternalErrorException();
        }
    }

    /// <summary>
    /// Recursion reaches the topmost parent before any delivery, so for the chain root, middle,
    /// source the order is root, middle, source. A stop set during any delivery skips the remaining
    /// ones.
    /// </summary>
    private static void RaiseTunnel(IRoutedEventSink target, RoutedEventArgs e)
    {
        if (e.IsStopped)
        {
            return;
        }

        IRoutedEventSink? parent = target.RoutedEventParent;
        if (parent is not null)
        {
            RaiseTunnel(parent, e);
        }

        RaiseDirect(target, e);
    }

    /// <summary>
    /// Delivers at the source first and then climbs, so for the same chain the order is source,
    /// middle, root.
    /// </summary>
    private static void RaiseBubble(IRoutedEventSink target, RoutedEventArgs e)
    {
        if (e.IsStopped)
        {
            return;
        }

        RaiseDirect(target, e);

        IRoutedEventSink? parent = target.RoutedEventParent;
        if (parent is not null)
        {
            RaiseBubble(parent, e);
        }
    }

    /// <summary>
    /// Enumeration yields the innermost delivery on this thread first.
    /// </summary>
    internal static IEnumerable<ActiveEventInfo> GetActiveEvents()
    {
        return activeEvents.Value;
    }

    /// <summary>
    /// The record is pushed before the stop check and popped in finally, so the stack stays
    /// balanced even when a handler throws.
    /// </summary>
    private static void RaiseDirect(IRoutedEventSink target, RoutedEventArgs e)
    {
        ActiveEventInfo aei = new ActiveEventInfo(target, e);
        activeEvents.Value.Push(aei);

        try
        {
            if (e.IsStopped)
            {
                return;
            }

            ForEachClassHandler<(RoutedEventArgs, IRoutedEventSink), RoutedEventArgs>(
                e.RoutedEvent,
                target.GetType(),
                (e, target),
                e,
                (context, handler, handledEventsToo, cancelToken) =>
                {
                    var (e, target) = context;

                    // Handlers registered with handledEventsToo still run after an earlier handler
                    // has marked the event handled. The pooled array passes the sink and then the
                    // args.
                    if (!e.Handled || handledEventsToo)
                    {
                        object[] argArray = CacheHelpers.GetTwoObjectArray(target, e);
                        handler.DynamicInvoke(argArray);
                        CacheHelpers.ReturnTwoObjectArray(argArray);
                    }
                });

            // Instance handling comes after all class handlers and is skipped once any of them has
            // handled or stopped the event.
            if (!e.Handled && !e.IsStopped)
            {
                target.ReceiveEvent(e);
            }
        }
        finally
        {
            activeEvents.Value.Pop();
        }
    }
}
