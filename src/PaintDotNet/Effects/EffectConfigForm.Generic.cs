/*
 * Generic and wrapper forms for effect configuration. EffectConfigForm2 adds a typed Environment
 * view. EffectConfigForm<TEffect,TToken> narrows Effect and Token to its type parameters and
 * routes the base's untyped update hooks, after a cast, to TToken overloads that a subclass must
 * override. EffectConfigFormWrapper holds one IEffectConfigForm and forwards every member to it.
 * It re-raises that form's Shown and TokenChanged events with itself as the sender, and it
 * disposes the inner form when it is disposed.
 */
using PaintDotNet.Effects;
using PaintDotNet.ComponentModel;
using PaintDotNet.Windows;
using PaintDotNet;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    public class EffectConfigForm2
        : EffectConfigForm
    {
        protected EffectConfigForm2()
            : base(null, false)
        {
        }

        private protected EffectConfigForm2(object beforeCtorContext)
            : base(beforeCtorContext, true)
        {
        }

        /// <summary>
        /// Hidden from the property grid. It dereferences and casts the effect's environment, so it
        /// throws if Effect is unset or if its Environment is not an IEffectEnvironment2.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IEffectEnvironment2 Environment
        {
            get
            {
                return (IEffectEnvironment2)this.Effect.Environment;
            }
        }
    }

    internal sealed class EffectConfigFormWrapper
        : Disposable
        , IEffectConfigForm
    {
        /// <summary>
        /// Owned by the wrapper, because Dispose frees it.
        /// </summary>
        private IEffectConfigForm innerRef;
        /// <summary>
        /// Holds the handlers added through the interface's Shown event. They are kept here rather
        /// than on the inner form so that they receive the wrapper as the sender.
        /// </summary>
        private EventHandler shown;
        /// <summary>
        /// Subscribes to the inner form's events immediately, so that every event the inner form
        /// raises afterwards reaches this wrapper's subscribers.
        /// </summary>
        public EffectConfigFormWrapper(IEffectConfigForm innerRef)
        {
            this.innerRef = innerRef;
            this.innerRef.TokenChanged += OnInnerRefTokenChanged;
            this.innerRef.Shown += OnInnerRefShown;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.innerRef, disposing);
            base.Dispose(disposing);
        }

        event EventHandler IEffectConfigForm.Shown 
        {
            add
            {
                this.shown += value;
            }

            remove
            {
                this.shown -= value;
            }
        }

        private void OnInnerRefShown(object sender, EventArgs e)
        {
            this.shown.Raise(this, e);
        }

        public EffectConfigToken Token
        {
            get
            {
                return this.innerRef.Token;
            }

            set
            {
                this.innerRef.Token = value;
            }
        }

        /// <summary>
        /// Raised each time the inner form raises TokenChanged, with the wrapper as the sender.
        /// </summary>
        public event EventHandler TokenChanged;
        private void OnInnerRefTokenChanged(object sender, EventArgs e)
        {
            this.TokenChanged.Raise(this, e);
        }

        public void Close()
        {
            this.innerRef.Close();
        }

        public IEffect GetEffect()
        {
            return this.innerRef.GetEffect();
        }

        public void SetEffect(IEffect effect)
        {
            this.innerRef.SetEffect(effect);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return this.innerRef.ShowDialog(owner);
        }

        double IEffectConfigForm.Opacity
        {
            get
            {
                return this.innerRef.Opacity;
            }
        }

        void IEffectConfigForm.Hide()
        {
            this.innerRef.Hide();
        }

        void IEffectConfigForm.BeginInvoke(Action action)
        {
            this.innerRef.BeginInvoke(action);
        }
    }

    public abstract class EffectConfigForm<TEffect, TToken>
        : EffectConfigForm2
        , IEffectConfigForm<TEffect, TToken>
        where TEffect : class, IEffect<TToken>
        where TToken : EffectConfigToken
    {
        protected EffectConfigForm()
            : base()
        {
        }

        private protected EffectConfigForm(object beforeCtorContext)
            : base(beforeCtorContext)
        {
        }

        /// <summary>
        /// Read-only here. It casts the base effect and throws if that effect is not a TEffect.
        /// </summary>
        public new TEffect Effect
        {
            get
            {
                return (TEffect)base.Effect;
            }
        }

        /// <summary>
        /// Reads cast the base token to TToken, and writes pass the value to the base setter
        /// unchanged.
        /// </summary>
        public new TToken Token
        {
            get
            {
                return (TToken)base.Token;
            }

            set
            {
                base.Token = value;
            }
        }

        /// <summary>
        /// Sealed so that subclasses override the TToken overload instead. The cast throws if
        /// dstToken is not a TToken.
        /// </summary>
        protected sealed override void OnUpdateTokenFromDialog(EffectConfigToken dstToken)
        {
            OnUpdateTokenFromDialog((TToken)dstToken);
        }

        /// <summary>
        /// Derived forms must override this. At run time the default throws
        /// NotImplementedException, while in design mode it does nothing, so a designer can still
        /// host the form.
        /// </summary>
        protected virtual void OnUpdateTokenFromDialog(TToken dstToken)
        {
            if (!this.DesignMode)
            {
                throw new NotImplementedException("This method must be implemented by the derived class. The derived class should not call this method.");
            }
        }

        protected sealed override void OnUpdateDialogFromToken(EffectConfigToken token)
        {
            OnUpdateDialogFromToken((TToken)token);
        }

        /// <summary>
        /// Same rule as the token-writing hook: only design mode tolerates the default, so a real
        /// form must override it.
        /// </summary>
        protected virtual void OnUpdateDialogFromToken(TToken token)
        {
            if (!this.DesignMode)
            {
                throw new NotImplementedException("This method must be implemented by the derived class. The derived class should not call this method.");
            }
        }

        /// <summary>
        /// These explicit re-implementations route IEffectConfigForm calls to this class's own Form
        /// members.
        /// </summary>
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
