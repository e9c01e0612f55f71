/*
 * Keeps a single process-wide stack of EventHandler callbacks and runs them when the current
 * AppDomain unloads or the process exits. The static constructor creates the lock and then the
 * singleton, whose constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * under the lock, and SingletonDomainUnload takes the same lock and walks the stack top-down, so
 * the last handler added runs first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace b
{
	/// <summary>
	/// Collects handlers that are invoked when the application domain unloads or the process exits.
	/// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards pushes and the unload walk, so a registration cannot interleave with enumeration.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool takenLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref takenLock);
                // Prepares the handler up front so it can be called from the constrained unload
                // path.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (takenLock)
                    Monitor.Exit(@lock);
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate serves both events.
            EventHandler domainHandler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += domainHandler;
            AppDomain.CurrentDomain.ProcessExit += domainHandler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool takenLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref takenLock);
                foreach (EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (takenLock)
                    Monitor.Exit(@lock);
            }
        }
    }
}
