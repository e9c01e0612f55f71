/*
 * Service provider for effect plugins that adds the CPU and GPU default quality settings to the
 * base app setting paths.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Settings.App;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Effects
{
    internal sealed class ServiceProviderForEffects
        : ServiceProviderForPlugins
    {
        public ServiceProviderForEffects()
            : base()
        {
        }

        protected override IEnumerable<string> GetAppSettingPaths()
        {
            // Append keeps the base paths first and adds both quality-level paths after them.
            return base.GetAppSettingPaths()
                .Append(AppSettings.Instance.Effects.DefaultQualityLevel.Path)
                .Append(AppSettings.Instance.Effects.DefaultQualityLevelGpu.Path);
        }
    }
}
