/*
 * Defines a setting whose value is one brush chosen from a list and stored through the
 * parsable-value converter. The choices come from a delegate, which by default returns the brush
 * manager's list, and each clone shares that delegate.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings
{
    internal sealed class BrushInfoSetting : StaticListChoiceSetting<BrushInfo>
    {
        /// <summary>
        /// Invoked again on every OnGetValueChoices call, so the choices reflect whatever the
        /// source returns at that moment.
        /// </summary>
        private readonly Func<IEnumerable<BrushInfo>> brushInfoListSource;

        public BrushInfoSetting(string path, SettingScope scope, BrushInfo defaultValue)
            : this(path, scope, defaultValue, () => BrushManager.GetBrushInfos())
        {
        }

        public BrushInfoSetting(
            string path,
            SettingScope scope,
            BrushInfo defaultValue,
            Func<IEnumerable<BrushInfo>> brushInfoListSource)
            : base(path, scope, defaultValue, Converters.ParsableValueSettingConverter<BrushInfo>.Instance)
        {
            // A null source is rejected here at construction, not later when choices are first
            // requested.
            Validate.IsNotNull(brushInfoListSource);
            this.brushInfoListSource = brushInfoListSource;
        }

        protected override Setting OnClone()
        {
            return new BrushInfoSetting(Path, Scope, DefaultValue, this.brushInfoListSource);
        }

        protected override IEnumerable<BrushInfo> OnGetValueChoices()
        {
            return this.brushInfoListSource();
        }
    }
}
