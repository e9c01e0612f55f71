/*
 * Exception that carries the PluginBlockReason for a blocked plugin, along with a flag telling
 * whether a message was supplied.
 */
using PaintDotNet.AppModel;
using System;

namespace PaintDotNet
{
    internal sealed class BlockedPluginException
        : Exception
    {
        public PluginBlockReason Reason { get; private set; }
        public bool HasCustomMessage { get; private set; }

        public BlockedPluginException(PluginBlockReason reason)
        {
            this.Reason = reason;
            // The base Exception still supplies its own default Message, so this stays false.
            this.HasCustomMessage = false;
        }

        public BlockedPluginException(string message, PluginBlockReason reason)
            : base(message)
        {
            this.Reason = reason;
            // A null or empty message counts as no custom message.
            this.HasCustomMessage = !string.IsNullOrEmpty(message);
        }

        public BlockedPluginException(string message, PluginBlockReason reason, Exception innerException)
            : base(message, innerException)
        {
            this.Reason = reason;
            this.HasCustomMessage = !string.IsNullOrEmpty(message);
        }
    }
}
