using PaintDotNet.Dxgi;
using System.Collections.Generic;

namespace PaintDotNet.Gpu
{
    /// <summary>
    /// The half of GpuChoice that asks DXGI: the choices offered (the policies, then each hardware
    /// adapter the system lists), and the adapter a choice stands for.
    /// </summary>
    internal sealed partial class GpuChoice
    {
        /// <summary>
        /// Vendor ID of Microsoft's software adapters (the Basic Render Driver, WARP), which are
        /// offered through the Software policy rather than by name.
        /// </summary>
        private const uint microsoftVendorID = 0x1414;

        public static IReadOnlyList<GpuChoice> GetChoices()
        {
            List<GpuChoice> choices = [Default, MinimumPower, HighPerformance, Software];

            using IDxgiFactory7 factory = DxgiFactory7.CreateRef();

            for (int i = 0; ; ++i)
            {
                using IDxgiAdapter1? adapter = factory.GetAdapter(i);
                if (adapter is null)
                {
                    break;
                }

                var desc = ((IDxgiAdapter)adapter).Description;
                if (desc.VendorID == microsoftVendorID)
                {
                    continue;
                }

                GpuChoice choice = new GpuChoice(desc.VendorID, desc.DeviceID, desc.SubSystemID, desc.Revision, desc.Description);
                if (!choices.Contains(choice))
                {
                    choices.Add(choice);
                }
            }

            return choices;
        }

        /// <summary>
        /// The adapter of a policy comes from DXGI's GPU preference order (WARP for Software). An
        /// adapter that is no longer present falls back to the system's default adapter.
        /// </summary>
        public IDxgiAdapter GetDxgiAdapter(IDxgiFactory7 factory)
        {
            switch (this.Type)
            {
                case GpuChoiceType.Software:
                    return factory.GetWarpAdapter();

                case GpuChoiceType.MinimumPower:
                    return factory.GetAdapterByGpuPreference(0, DxgiGpuPreference.MinimumPower)!;

                case GpuChoiceType.HighPerformance:
                    return factory.GetAdapterByGpuPreference(0, DxgiGpuPreference.HighPerformance)!;

                case GpuChoiceType.SpecificAdapter:
                    for (int i = 0; ; ++i)
                    {
                        IDxgiAdapter1? adapter = factory.GetAdapter(i);
                        if (adapter is null)
                        {
                            break;
                        }

                        var desc = ((IDxgiAdapter)adapter).Description;
                        if (desc.VendorID == this.VendorID
                            && desc.DeviceID == this.DeviceID
                            && desc.SubSystemID == this.SubSystemID
                            && desc.Revision == this.Revision)
                        {
                            return adapter;
                        }

                        adapter.Dispose();
                    }

                    goto default;

                default:
                    return factory.GetAdapterByGpuPreference(0, DxgiGpuPreference.Unspecified)!;
            }
        }
    }
}
