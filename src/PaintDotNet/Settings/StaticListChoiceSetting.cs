using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// A setting whose value is one of a list of choices that the subclass supplies (the installed
    /// brushes, the available shapes...). A value not among the current choices is not valid, so
    /// a stored choice that has gone away reads back as the default.
    /// </summary>
    internal abstract class StaticListChoiceSetting<T>
        : Setting<T>
    {
        protected StaticListChoiceSetting(string path, SettingScope scope, T defaultValue, SettingConverter converter)
            : base(path, scope, defaultValue, converter)
        {
        }

        /// <summary>
        /// The choices as they are now; the list is asked for anew on each call.
        /// </summary>
        public IReadOnlyList<T> ValueChoices => OnGetValueChoices().ToArray();

        protected abstract IEnumerable<T> OnGetValueChoices();

        protected override bool OnValidateValueT(T potentialValue)
        {
            return base.OnValidateValueT(potentialValue) && OnGetValueChoices().Contains(potentialValue);
        }
    }
}
