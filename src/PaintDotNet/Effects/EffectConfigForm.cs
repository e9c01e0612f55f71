/*
 * Base dialog for configuring an effect: the constructor optionally runs a pre-construction hook,
 * applies a fixed, non-resizable layout and asks the derived class for its initial token. The
 * default OnCreateInitialToken stores a NotImplementedException and returns an empty token, so the
 * failure surfaces in OnLoad outside the designer rather than during construction. The host sets
 * the effect once through SetEffect; the form keeps the innermost effect plus a ref that it frees
 * on dispose. On load the controls are filled from a clone of the token and then written back into
 * it, raising TokenChanged. The IEffectConfigForm members forward directly to the Form base.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Windows.Framework;

namespace PaintDotNet.Effects
{
    public class EffectConfigForm
        : PdnBaseForm,
          IEffectConfigForm
    {
        private IEffect? effect;
        private IEffect? effectRef;
        private EffectConfigToken? token;
        private Exception? throwInOnLoadIfNotDesignMode;

        [Obsolete($"Derive from {nameof(EffectConfigForm2)} or EffectConfigForm<TEffect, TToken> instead", true)]
        protected EffectConfigForm()
            : this(null, false)
        {
        }

        private protected virtual void OnBeforeConstructor(object? context)
        {
        }

        /// <summary>
        /// OnBeforeConstructor runs before the form setup and before OnCreateInitialToken, so state
        /// those calls depend on can be prepared; it runs before the derived constructor body.
        /// </summary>
        private protected EffectConfigForm(object? beforeCtorContext, bool callBeforeCtor)
        {
            if (callBeforeCtor)
            {
                OnBeforeConstructor(beforeCtorContext);
            }

            #region Form Initialization
#pragma warning disable format

            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(282, 253);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = nameof(EffectConfigForm);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            UseAppThemeColors = this.UseAppThemeColorsDefault;
            ResumeLayout(false);

#pragma warning restore format
            #endregion

            // This virtual call also runs before the derived constructor body, so overrides cannot
            // rely on fields that body assigns.
            this.token = this.OnCreateInitialToken();

            if (this.token is null)
            {
                throw new InvalidOperationException("The token returned from OnCreateInitialToken may not be null");
            }
        }

        /// <summary>
        /// Derived cleanup runs first, then the form's effect ref is released, then the Form base
        /// is disposed.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            this.OnDispose(disposing);
            DisposableUtil.Free(ref this.effectRef, disposing);
            base.Dispose(disposing);
        }

        protected virtual void OnDispose(bool disposing)
        {
        }

        protected override bool UseSystemMenuFontInInitializeComponent => true;

        protected virtual bool UseAppThemeColorsDefault => true;


        protected sealed override void OnLoad(EventArgs e)
        {
            // In design mode a deferred exception is simply dropped, so the designer can still
            // open a form that lacks the required overrides.
            if (!this.DesignMode)
            {
                if (this.throwInOnLoadIfNotDesignMode is not null)
                {
                    Exception deferredException = this.throwInOnLoadIfNotDesignMode;
                    this.throwInOnLoadIfNotDesignMode = null;

                    throw new Exception("This exception was deferred from when this form was constructed", deferredException);
                }
            }

            this.throwInOnLoadIfNotDesignMode = null;

            this.OnLoading();

            base.OnLoad(e);

            // Pushing the token into the controls and then reading it back leaves the token
            // matching what the controls hold, and fires TokenChanged once on load.
            this.UpdateDialogFromToken();
            this.UpdateTokenFromDialog();

            this.OnLoaded();
        }

        protected virtual void OnLoading()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        #region IEffectConfigForm
        [Browsable(false)]
        public IServiceProvider? Services => this.effect?.Services;

        [Browsable(false)]
        public IEffectEnvironment Environment => this.Effect.Environment;

        [Browsable(false)]
        public IEffect Effect
        {
            get
            {
                return this.effect ??
                    throw new NotInitializedException("Effect has not been set");
            }
        }

        IEffect IEffectConfigForm.GetEffect() => this.Effect.CreateRef();

        private void SetEffect(IEffect effect)
        {
            if (effect is null)
            {
                throw new ArgumentNullException(nameof(effect));
            }

            if (this.effect is not null)
            {
                throw new AlreadyInitializedException("The effect may only be set once");
            }

            // The unwrapped innermost effect is stored, and a separate ref keeps it alive until
            // the form is disposed.
            this.effect = (IEffect)effect.GetInnermostRef();

            IEffect effectRef = this.effect.CreateRef();

            DisposableUtil.Free(ref this.effectRef);
            this.effectRef = effectRef;

            // The form's window icon comes from the effect info's image.
            Icon = this.effect!.EffectInfo.GetImageAsIcon();
        }

        void IEffectConfigForm.SetEffect(IEffect effect) => this.SetEffect(effect);

        [Browsable(false)]
        public EffectConfigToken Token
        {
            get
            {
                // Non-null after construction, because the constructor rejects a null initial
                // token and the setter validates its value.
                return this.token!;
            }

            set
            {
                PaintDotNet.Diagnostics.Validate.Begin()
                    .IsNotNull(value, nameof(value))
                    .Check();

                // The setter stores the given instance itself, raises TokenChanged, then refreshes
                // the controls from a clone.
                this.token = value;
                this.OnTokenChanged();
                this.UpdateDialogFromToken();
            }
        }

        public event EventHandler? TokenChanged;

        protected virtual void OnTokenChanged()
        {
            this.TokenChanged.Raise(this);
        }

        /// <summary>
        /// Returning an empty token lets construction finish; the recorded exception is thrown
        /// later from OnLoad unless the form is in design mode.
        /// </summary>
        protected virtual EffectConfigToken OnCreateInitialToken()
        {
            try
            {
                throw new NotImplementedException("OnCreateInitialToken() must be implemented by the derived class");
            }
#pragma warning disable CA1031 // Do not catch general exception types

            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                this.throwInOnLoadIfNotDesignMode = ex;
            }
#pragma warning restore CA1031 // Do not catch general exception types

            return new EmptyEffectConfigToken();
        }

        protected void UpdateTokenFromDialog()
        {
            // Derived code writes into the current token in place, and listeners are notified
            // afterwards.
            this.OnUpdateTokenFromDialog(this.Token);
            this.OnTokenChanged();
        }

        protected virtual void OnUpdateTokenFromDialog(EffectConfigToken dstToken)
        {
            // Throws only outside design mode, so the designer can host the base form.
            if (!this.DesignMode)
            {
                throw new NotImplementedException("This method must be implemented by the derived class");
            }
        }

        protected void UpdateDialogFromToken()
        {
            // Controls get a clone, so an override cannot change the stored token by editing its
            // argument.
            if (this.token is not null)
            {
                EffectConfigToken clone = this.token.CloneT();
                this.OnUpdateDialogFromToken(clone);
            }
        }

        protected virtual void OnUpdateDialogFromToken(EffectConfigToken token)
        {
            if (!this.DesignMode)
            {
                throw new NotImplementedException("This method must be implemented by the derived class");
            }
        }
        #endregion

        #region IEffectConfigForm Members
        void IEffectConfigForm.BeginInvoke(Action action)
        {
            BeginInvoke(action);
        }

        /// <summary>
        /// EffectBase.CreateConfigForm reads this and rejects a form whose opacity is zero or
        /// below.
        /// </summary>
        double IEffectConfigForm.Opacity => this.Opacity;

        event EventHandler IEffectConfigForm.Shown
        {
            add => base.Shown += value;
            remove => base.Shown -= value;
        }

        DialogResult IEffectConfigForm.ShowDialog(IWin32Window owner)
        {
            return base.ShowDialog(owner);
        }

        void IEffectConfigForm.Close()
        {
            base.Close();
        }

        void IEffectConfigForm.Hide()
        {
            base.Hide();
        }
        #endregion
    }
}
