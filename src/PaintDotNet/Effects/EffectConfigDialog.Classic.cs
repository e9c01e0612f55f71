using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// The settings dialog of a first-generation effect (Effect, Effect&lt;TToken&gt;). It holds the
    /// effect's token in theEffectToken: InitialInitToken makes the first one, InitDialogFromToken
    /// shows a copy of it in the controls, and InitTokenFromDialog writes the controls back into it
    /// (FinishTokenUpdate, after which EffectTokenChanged is raised). Not abstract, so that a designer
    /// can stand it in for an abstract dialog derived from it. Constructing it is obsolete as an error,
    /// like the effect it belongs to.
    /// </summary>
    public class EffectConfigDialog
        : PdnBaseForm,
          IEffectConfigForm
    {
        private Effect? effect;
        private IEffect? effectRef;
        protected EffectConfigToken? theEffectToken;

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        protected EffectConfigDialog()
            : this(null, false)
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected EffectConfigDialog(object? context)
            : this(context, true)
        {
        }

        private EffectConfigDialog(object? context, bool callBeforeCtor)
        {
            if (callBeforeCtor)
            {
                this.OnBeforeConstructor(context);
            }

            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(282, 253);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = nameof(EffectConfigDialog);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);

            this.InitialInitToken();
        }

        /// <summary>
        /// Runs before any form property is set, with the context the derived constructor passed.
        /// </summary>
        private protected virtual void OnBeforeConstructor(object? context)
        {
        }

        protected override bool UseSystemMenuFontInInitializeComponent => true;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.effectRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the first token; the default leaves none, for an effect that has no settings.
        /// </summary>
        protected virtual void InitialInitToken()
        {
        }

        /// <summary>
        /// Shows the token's values in the controls. The token is a copy, so changing it changes nothing.
        /// </summary>
        protected virtual void InitDialogFromToken(EffectConfigToken effectTokenCopy)
        {
        }

        /// <summary>
        /// Writes the controls' values into theEffectToken.
        /// </summary>
        protected virtual void InitTokenFromDialog()
        {
        }

        /// <summary>
        /// Called by a dialog when a control changed: the token takes the controls' values, and
        /// EffectTokenChanged tells the host to render again.
        /// </summary>
        protected void FinishTokenUpdate()
        {
            this.InitTokenFromDialog();
            this.OnEffectTokenChanged();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.theEffectToken != null)
            {
                this.InitDialogFromToken(this.theEffectToken.CloneT());
            }
        }

        [Browsable(false)]
        public Effect Effect
        {
            get => this.effect ?? throw new NotInitializedException("Effect has not been set");

            set
            {
                PaintDotNet.Diagnostics.Validate.IsNotNull(value, nameof(value));

                IEffect newRef = value.CreateRef();
                DisposableUtil.Free(ref this.effectRef);
                this.effectRef = newRef;
                this.effect = value;
                Icon = ((IEffect)value).EffectInfo.GetImageAsIcon();
            }
        }

        /// <summary>
        /// Setting it shows the new token in the controls (a copy of it) and raises EffectTokenChanged;
        /// the token itself is kept, not copied.
        /// </summary>
        [Browsable(false)]
        public EffectConfigToken EffectToken
        {
            get => this.theEffectToken!;

            set
            {
                this.theEffectToken = value;
                this.OnEffectTokenChanged();

                if (value != null)
                {
                    this.InitDialogFromToken(value.CloneT());
                }
            }
        }

        public event EventHandler? EffectTokenChanged;

        protected virtual void OnEffectTokenChanged()
        {
            this.EffectTokenChanged.Raise(this);
        }

        #region IEffectConfigForm
        EffectConfigToken IEffectConfigForm.Token
        {
            get => this.EffectToken;
            set => this.EffectToken = value;
        }

        event EventHandler IEffectConfigForm.TokenChanged
        {
            add => this.EffectTokenChanged += value;
            remove => this.EffectTokenChanged -= value;
        }

        /// <summary>
        /// The caller receives its own ref and disposes it.
        /// </summary>
        IEffect IEffectConfigForm.GetEffect() => Effect.CreateRef();

        /// <summary>
        /// The host passes a ref (or proxy); the dialog keeps the effect object behind it.
        /// </summary>
        void IEffectConfigForm.SetEffect(IEffect effect)
        {
            PaintDotNet.Diagnostics.Validate.IsNotNull(effect, nameof(effect));

            if (this.effect != null)
            {
                throw new AlreadyInitializedException("The effect may only be set once");
            }

            this.Effect = (Effect)effect.GetInnermostRef();
        }

        void IEffectConfigForm.BeginInvoke(Action action)
        {
            BeginInvoke(action);
        }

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
