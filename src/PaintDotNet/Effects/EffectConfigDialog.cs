/*
 * Typed layer over the non-generic EffectConfigDialog. The base's token hooks are sealed here and
 * forwarded, after a cast, to abstract methods that take TToken. Effect and EffectToken are
 * re-exposed with their typed forms, and the IEffectConfigForm members forward to the Form's own
 * members.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    [System.ComponentModel.TypeDescriptionProvider(typeof(AbstractTypeDescriptionProvider<EffectConfigDialog>))]
    public abstract class EffectConfigDialog<TEffect, TToken>
        : EffectConfigDialog
        , IEffectConfigForm<TEffect, TToken>
        where TEffect : Effect<TToken>
        where TToken : EffectConfigToken
    {
        /// <summary>
        /// Obsolete with error set to true, so a derived class that chains to either constructor
        /// fails to compile.
        /// </summary>
        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        protected EffectConfigDialog()
        {
        }

        [Obsolete("The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.", true)]
        private protected EffectConfigDialog(object context)
            : base(context)
        {
        }

        /// <summary>
        /// Stores the derived class's initial token directly in the inherited theEffectToken field
        /// rather than going through the EffectToken setter.
        /// </summary>
        protected sealed override void InitialInitToken()
        {
            theEffectToken = this.CreateInitialToken();
        }

        protected abstract TToken CreateInitialToken();

        /// <summary>
        /// The cast throws InvalidCastException if the token passed in is not a TToken.
        /// </summary>
        protected sealed override void InitDialogFromToken(EffectConfigToken effectTokenCopy)
        {
            this.InitDialogFromToken((TToken)effectTokenCopy);
        }

        protected abstract void InitDialogFromToken(TToken effectTokenCopy);

        /// <summary>
        /// Passes the held token itself rather than a copy, so the derived class writes the
        /// dialog's values into it in place.
        /// </summary>
        protected sealed override void InitTokenFromDialog()
        {
            this.LoadIntoTokenFromDialog((TToken)theEffectToken);
        }

        protected abstract void LoadIntoTokenFromDialog(TToken writeValuesHere);

        /// <summary>
        /// Hides the base property: reads cast to TEffect and throw if the stored effect has
        /// another type, while writes go to the base unchanged.
        /// </summary>
        public new TEffect Effect
        {
            get
            {
                return (TEffect)base.Effect;
            }

            set
            {
                base.Effect = value;
            }
        }

        public new TToken EffectToken
        {
            get
            {
                return (TToken)base.EffectToken;
            }

            set
            {
                base.EffectToken = value;
            }
        }

        /// <summary>
        /// The generic interface's Token is mapped onto EffectToken, so both names refer to the
        /// same stored token.
        /// </summary>
        TToken IEffectConfigForm<TEffect, TToken>.Token
        {
            get
            {
                return EffectToken;
            }

            set
            {
                EffectToken = value;
            }
        }

        double IEffectConfigForm.Opacity
        {
            get
            {
                return base.Opacity;
            }
        }

        event EventHandler IEffectConfigForm.Shown 
        {
            add
            {
                base.Shown += value;
            }

            remove
            {
                base.Shown -= value;
            }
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
    }
}
