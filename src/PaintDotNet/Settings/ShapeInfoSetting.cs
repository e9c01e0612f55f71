/*
 * A choice setting whose allowed ShapeInfo values come from a delegate supplied at construction,
 * or ShapeManager.GetShapeInfos(true) by default, with values converted through
 * ParsableValueSettingConverter. The delegate is stored once and called again on every request for
 * choices, so the list is whatever the source returns at that moment.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Settings.Converters;
using PaintDotNet.Shapes;

namespace PaintDotNet.Settings
{
    internal sealed class ShapeInfoSetting
        : StaticListChoiceSetting<ShapeInfo>
    {
        private readonly Func<IEnumerable<ShapeInfo>> shapeInfoListSource;

        public ShapeInfoSetting(string path, SettingScope scope, ShapeInfo defaultValue)
            : this(path, scope, defaultValue, () => ShapeManager.GetShapeInfos(true))
        {
        }

        public ShapeInfoSetting(string path, SettingScope scope, ShapeInfo defaultValue, Func<IEnumerable<ShapeInfo>> shapeInfoListSource)
            : base(path, scope, defaultValue, ParsableValueSettingConverter<ShapeInfo>.Instance)
        {
            Validate.IsNotNull(shapeInfoListSource, nameof(shapeInfoListSource));

            this.shapeInfoListSource = shapeInfoListSource;
        }

        /// <summary>
        /// The clone reuses the same source delegate, so both copies offer the same choices.
        /// </summary>
        protected override Setting OnClone()
        {
            return new ShapeInfoSetting(Path, Scope, DefaultValue, this.shapeInfoListSource);
        }

        protected override IEnumerable<ShapeInfo> OnGetValueChoices()
        {
            return shapeInfoListSource();
        }
    }
}
