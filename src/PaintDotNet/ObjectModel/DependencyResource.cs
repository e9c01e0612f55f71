using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Base class for lightweight objects that are part of a Document's object model.
    /// Provides basic information like a name and a unique ID.
    /// </summary>
    [RuntimeNameProperty("Name")]
    public abstract class DependencyResource
        : Freezable
    {
        /// <summary>
        /// Allows a resource to have a name attached to it, which is not necessarily unique.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(DependencyResource),
                new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the name of this resource.
        /// This value is not necessarily unique.
        /// </summary>
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        /// <summary>
        /// Wraps the WPF GetValue method so that it can be invoked from within derived types.
        /// This is needed because WPF scopes the protection level of GetValue as "public",
        /// which would otherwise expose public access to properties that aren't explictly declared
        /// as public.
        /// </summary>
        /// <param name="dp">The DependencyProperty identifying the property to get.</param>
        /// <returns>The value of the property.</returns>
        internal object GetValue(DependencyProperty dp)
        {
            return base.GetValue(dp);
        }

        internal object ReadLocalValue(DependencyProperty dp)
        {
            return base.ReadLocalValue(dp);
        }

        internal void SetCurrentValue(DependencyProperty dp, object value)
        {
            base.SetCurrentValue(dp, value);
        }

        internal void SetValue(DependencyProperty dp, object value)
        {
            base.SetValue(dp, value);
        }

        internal void SetValue(DependencyPropertyKey key, object value)
        {
            base.SetValue(key, value);
        }

        private readonly ResourceID id;

        private long version;
        /// <summary>
        /// Every instance, each Freezable clone included, gets a fresh ID. The id field is not a
        /// dependency property, so cloning never copies it, and version starts at 0.
        /// </summary>
        private protected DependencyResource()
        {
            this.id = ResourceID.Generate();
        }

        protected override Freezable CreateInstanceCore()
        {
            // Activator needs a public parameterless constructor on the runtime type. Without one,
            // this throws MissingMethodException.
            return (DependencyResource)Activator.CreateInstance(this.GetType())!;
        }

        private protected ResourceID ID => this.id;

        protected internal long Version => this.version;

        /// <summary>
        /// Pass a Version captured earlier. Any change since then makes this throw with
        /// errorMessage.
        /// </summary>
        internal void VerifyVersion(long version, string errorMessage)
        {
            if (this.version != version)
            {
                ExceptionUtil.ThrowInvalidOperationException(errorMessage);
            }
        }

        protected void IncrementVersion()
        {
            // A frozen Freezable has no Dispatcher, so VerifyAccess passes on any thread and
            // concurrent calls need the atomic increment. Unfrozen instances are confined to their
            // owning thread.
            VerifyAccess();

            if (IsFrozen)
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
            // Bumped before the base handling, so every change notification advances Version.
            IncrementVersion();
            base.OnChanged();
        }

        protected WriteScope UseWriteScope()
        {
            return new WriteScope(this);
        }

        protected struct WriteScope
            : IDisposable
        {
            private DependencyResource? owner;

            internal WriteScope(DependencyResource owner)
            {
                Validate.IsNotNull(owner, nameof(owner));
                Debug.Assert(owner is not null);
                this.owner = owner;
                // WritePreamble throws if the resource is frozen or used off its thread, so no
                // scope can be opened on a frozen resource.
                this.owner.WritePreamble();
            }

            public void Dispose()
            {
                DependencyResource? owner = this.owner;

                if (owner is not null)
                {
                    // Cleared first so a second Dispose does nothing and WritePostscript runs once
                    // per scope. Being a struct, each copy carries its own owner field.
                    this.owner = null;
                    owner.WritePostscript();
                }
            }
        }
    }
}
