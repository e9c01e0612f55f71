using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Win32;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Provides the framework for monitoring changes to the Windows Registry, with optional recursion.
    /// </summary>
    internal sealed class RegistryKeyWatcher
        : Disposable
    {
        private Microsoft.Win32.RegistryKey? baseKey;
        private Microsoft.Win32.RegistryKey? key;
        private ManualResetEvent? notifyEvent;
        private readonly RegistryNotifyFilter notifyFilter;
        private RegisteredWaitHandle? registeredWaitHandle;
        private readonly WaitOrTimerCallback regKeyChangedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryKeyWatcher"/> class.
        /// </summary>
        /// <param name="hive">
        /// One of the <see cref="RegistryHive" /> values that represents the HKEY_* node to open.
        /// </param>
        /// <param name="keyName">
        /// The name of the key to open. This may not be <see langword="null" /> .
        /// </param>
        /// <param name="notifyFilter">
        /// A member of the <see cref="RegistryNotifyFilter"/> enumeration that controls recursion and the type of changes that
        /// cause the event handler to be invoked.
        /// </param>
        public RegistryKeyWatcher(RegistryHive hive, string keyName, RegistryNotifyFilter notifyFilter)
        {
            Validate.IsNotNullOrWhiteSpace(keyName);

            RegistryView registryView;

            // On 64-bit Windows a 32-bit process would see the redirected 32-bit view under
            // Default, so Registry64 is forced there to watch the same key a 64-bit process sees.
            if (Environment.Is64BitProcess || !Environment.Is64BitOperatingSystem)
            {
                registryView = RegistryView.Default;
            }
            else
            {
                registryView = RegistryView.Registry64;
            }

            this.baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, registryView);
            // OpenSubKey returns null when the key does not exist. IsValid is then false and no
            // change notification is ever armed.
            this.key = this.baseKey.OpenSubKey(keyName, writable: false);
            this.notifyFilter = notifyFilter;
            this.notifyEvent = new ManualResetEvent(false);
            this.regKeyChangedCallback = RegistryKeyChangedCallback;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregister first, because the wait and the native notification use the key and
                // event that are freed next.
                UnregisterForKeyChanges();
                DisposableUtil.Free(ref this.key);
                DisposableUtil.Free(ref this.baseKey);
                DisposableUtil.Free(ref this.notifyEvent);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Occurs when the registry key is changed.
		/// </summary>
        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                VerifyNotDisposed();

                // Only the first subscriber arms the notification. Later subscribers share the one
                // already pending.
                var oldChanged = this.changed;
                this.changed += value;

                if (oldChanged is null)
                {
                    RegisterForKeyChanges();
                }
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.changed -= value;

                // When the last handler is removed, the thread-pool wait is dropped so no callback
                // outlives all subscribers.
                if (this.changed is null)
                {
                    UnregisterForKeyChanges();
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RaiseChanged()
        {
            // A change can be signalled after Dispose has run, so raising is skipped then.
            if (!IsDisposed)
            {
                this.changed.Raise(this);
            }
        }

        private EventHandler? changed;

        /// <summary>
        /// Gets the key that is being watched for changes.
		/// </summary>
        public Microsoft.Win32.RegistryKey? Key => this.key;

        /// <summary>
        /// Returns <see langword="true"/> if the watched key could be opened.
		/// </summary>
        public bool IsValid => this.key is not null;

        /// <summary>
        /// Gets the notification filter supplied to the constructor.
        /// </summary>
        public RegistryNotifyFilter NotifyFilter => this.notifyFilter;

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RegisterForKeyChanges()
        {
            if (this.key is null)
            {
                return;
            }

            this.notifyEvent!.Reset();

            var watchSubTree = this.notifyFilter.HasFlag(RegistryNotifyFilter.WatchSubTree);
            // WatchSubTree is passed as its own boolean argument, so it is masked out of the
            // filter DWORD handed to the native call.
            var notifyFilterDWord = unchecked((UInt32)this.notifyFilter & ~(uint)RegistryNotifyFilter.WatchSubTree);

            using (var keyH = this.key.Handle.UseHandle())
            using (var eventH = this.notifyEvent!.SafeWaitHandle.UseHandle())
            {
                // The final true makes the call asynchronous: it returns at once and signals the
                // event on the next change. Each call reports only one change.
                int error = TerraFX.Interop.Windows.Windows.RegNotifyChangeKeyValue(
                    (TerraFX.Interop.Windows.HKEY)keyH.Value,
                    watchSubTree,
                    notifyFilterDWord,
                    (TerraFX.Interop.Windows.HANDLE)eventH.Value,
                    true);

                // The key has been marked for deletion. In this case we will silently fail.
                if (error == TerraFX.Interop.Windows.Windows.ERROR_KEY_DELETED)
                {
                    return;
                }
                else if (error != TerraFX.Interop.Windows.Windows.ERROR_SUCCESS)
                {
                    WindowsUtil.ThrowWin32Error("RegNotifyChangeKeyValue returned an error", error);
                    return;
                }

                // A timeout of -1 waits forever, so timedOut is never true. executeOnlyOnce
                // matches the one-shot notification.
                this.registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(
                    this.notifyEvent,
                    this.regKeyChangedCallback,
                    null,
                    -1,
                    executeOnlyOnce: true);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UnregisterForKeyChanges()
        {
            if (this.registeredWaitHandle is not null)
            {
                using var elem = new ManualResetEvent(true);
                // Waiting on the event lets a callback already in progress finish before this
                // returns.
                if (this.registeredWaitHandle.Unregister(elem))
                {
                    elem.WaitOne();
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RegistryKeyChangedCallback(object? state, bool timedOut)
        {
            RaiseChanged();
            // Re-arm after raising, because both the native notification and the wait fire only
            // once.
            RegisterForKeyChanges();
        }
    }
}
