using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Identity object for a routed event, holding name, owner, handler type and routing strategy.
    /// </summary>
    internal sealed class RoutedEvent
    {
        private string name;
        private Type ownerType;
        private Type handlerType;
        private RoutingStrategy routingStrategy;

        /// <summary>
        /// Gets the name of this routed event's instance of <see cref="RoutedEvent"/>.
        /// </summary>
        public string Name => name;

        /// <summary>
        /// Gets the defining class type for this routed event instance.
        /// </summary>
        public Type OwnerType => ownerType;

        /// <summary>
        /// Gets the event handler type for this routed event.
        /// </summary>
        public Type HandlerType => handlerType;

        /// <summary>
        /// Gets the routing strategy for this routed event.
        /// </summary>
        public RoutingStrategy RoutingStrategy => routingStrategy;

        /// <summary>
        /// Name must be non-blank, and the owner and handler types must be non-null. All three are
        /// checked together before any field is set.
        /// </summary>
        private RoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            Validate.Begin()
                .IsNotNullOrWhiteSpace(name, nameof(name))
                .IsNotNull(ownerType, nameof(ownerType))
                .IsNotNull(handlerType, nameof(handlerType))
                .Check();

            this.name = name;
            this.routingStrategy = routingStrategy;
            this.handlerType = handlerType;
            this.ownerType = ownerType;
        }

        /// <summary>
        /// Registers a routed event with a specified name and specified <see cref="RoutingStrategy"/> value is specified.
        /// </summary>
        /// <param name="name">The name of a routed event.</param>
        /// <param name="routingStrategy">The routing strategy to use.</param>
        /// <param name="handlerType">The handler type for the event.</param>
        /// <param name="ownerType">The type that is registering the routed event.</param>
        /// <returns>A new <see cref="RoutedEvent"/> instance that can be stored in a static field of the containing class.</returns>
        public static RoutedEvent Register(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            return new RoutedEvent(name, routingStrategy, handlerType, ownerType);
        }
    }
}
