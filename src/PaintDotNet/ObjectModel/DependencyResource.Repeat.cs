/*
 * Base for Freezable resources that carry a generated ResourceID and a change counter. Every
 * Freezable change reaches OnChanged, which increments Version after checking thread access. A
 * caller can store Version and later call VerifyVersion to throw if the resource has changed
 * since. WriteScope brackets a batch of edits between WritePreamble and WritePostscript, and the
 * dispatcher wrapper is created lazily on first request.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Serialization;
using PaintDotNet.Serialization.Fast;
using PaintDotNet.Threading;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

using TDispatcherObject = System.Windows.Threading.DispatcherObject;

#pragma warning disable CA2225 // Operator overloads have named alternates

namespace PaintDotNet.ObjectModel
{
    [RuntimeNameProperty(nameof(Name))]
    public abstract class DependencyResource
        : Freezable,
          IDispatcherObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(
                nameof(Name),
                typeof(string),
                typeof(DependencyResource),
                new PropertyMetadata(null));

        /// <summary>
        /// The delegate is static and receives the resource as its argument, so lazy initialization
        /// allocates no closure.
        /// </summary>
        private static readonly Func<DependencyResource, IDispatcher> initDispatcherFn =
            dr =>
            {
                return DispatcherWrapper.CreateRef(((TDispatcherObject)dr).Dispatcher);
            };

        private IDispatcher? dispatcher;
        private ResourceID id;
        private long version;

        /// <summary>
        /// Each instance generates its own ID, including a clone produced through
        /// CreateInstanceCore, because cloning copies property values, not this field.
        /// </summary>
        protected DependencyResource() => this.id = ResourceID.Generate();

        /// <summary>
        /// Activator needs a public parameterless constructor on the concrete type; without one,
        /// cloning fails at run time.
        /// </summary>
        protected override Freezable CreateInstanceCore() => (DependencyResource)Activator.CreateInstance(GetType())!;

        private protected ResourceID ID => this.id;

        protected internal long Version => this.version;

        /// <summary>
        /// Throws InvalidOperationException with errorMessage if any change has incremented Version
        /// since the caller read it.
        /// </summary>
        internal void VerifyVersion(long version, string errorMessage)
        {
            if (this.version != version)
            {
                ExceptionUtil.ThrowInvalidOperationException(errorMessage);
            }
        }

        /// <summary>
        /// VerifyAccess throws when called from a thread other than the owning dispatcher's. A
        /// frozen Freezable can be shared across threads, so its counter is incremented atomically;
        /// an unfrozen one is bound to one thread, so a plain increment is enough.
        /// </summary>
        protected void IncrementVersion()
        {
            VerifyAccess();

            if (this.IsFrozen)
            {
                Interlocked.Increment(ref this.version);
            }
            else
            {
                ++this.version;
            }
        }

        protected override void OnChanged()
        {
            this.IncrementVersion();
            base.OnChanged();
        }

        /// <summary>
        /// The constructor calls WritePreamble, which throws if the resource is frozen or is used
        /// off its thread. Dispose calls WritePostscript, which raises the change notification that
        /// increments Version.
        /// </summary>
        protected struct WriteScope
            : IDisposable
        {
            private DependencyResource? owner;
            internal WriteScope(DependencyResource owner)
            {
                Validate.IsNotNull(owner, nameof(owner));
                this.owner = owner;
                this.owner.WritePreamble();
            }

            /// <summary>
            /// Nulling owner makes a second Dispose of the same value a no-op, and disposing a
            /// default scope does nothing. A copy of the struct still holds the owner, so disposing
            /// it would run the postscript again.
            /// </summary>
            public void Dispose()
            {
                DependencyResource? owner = this.owner;
                if (owner is not null)
                {
                    this.owner = null;
                    owner.WritePostscript();
                }
            }
        }

        protected WriteScope UseWriteScope() => new WriteScope(this);

        /// <summary>
        /// RuntimeNameProperty maps XAML x:Name onto this property.
        /// </summary>
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        IDispatcher IDispatcherObject.Dispatcher =>
            LazyInitializerEx.EnsureInitializedClean(
                ref this.dispatcher,
                this,
                initDispatcherFn);
    }
}
