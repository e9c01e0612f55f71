/*
 * Base for effect setting tokens: subclasses supply Clone, and the copy constructor at this level
 * copies no state.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Effects
{
    public abstract class EffectConfigToken
        : ICloneable
    {
        public abstract object Clone();

        protected EffectConfigToken()
        {
        }

        protected EffectConfigToken(EffectConfigToken copyMe)
        {
        }
    }
}
