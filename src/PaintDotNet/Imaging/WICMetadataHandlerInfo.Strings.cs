using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal unsafe partial class WICMetadataHandlerInfo
{
    /// <summary>
    /// Read on first use and kept, as the component info strings are.
    /// </summary>
    public string DeviceManufacturer
    {
        get
        {
            if (this.deviceManufacturer is null)
            {
                using var self = AcquireSelfHandle();
                IWICMetadataHandlerInfo* pInfo = self.pWICMetadataHandlerInfo;
                this.deviceManufacturer = GetString((cch, buffer, pcchActual) => pInfo->GetDeviceManufacturer(cch, buffer, pcchActual));
            }

            return this.deviceManufacturer;
        }
    }
}
