using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer.Interop;

/// <summary>
/// Windows Image Acquisition through its automation objects (WIA.CommonDialog and
/// WIA.DeviceManager, late bound): scanning or taking a picture into a file, and the photo printing
/// wizard.
/// </summary>
internal sealed class Wia
    : IWiaInterface
{
    private const string commonDialogProgID = "WIA.CommonDialog";
    private const string deviceManagerProgID = "WIA.DeviceManager";
    private const string bmpFormatID = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";

    // WIA_ERROR_BUSY, WIA_ERROR_OFFLINE: the device is there but cannot take a job now.
    private const int wiaErrorBusy = unchecked((int)0x80210006);
    private const int wiaErrorOffline = unchecked((int)0x80210005);

    private static Type? CommonDialogType => Type.GetTypeFromProgID(commonDialogProgID, false);

    public bool IsComponentAvailable => CheckForComponent() is null;

    public bool CanPrint => CheckForPrinting() is null;

    public bool CanScan => CheckForScanning() is null;

    public Exception? CheckForComponent()
    {
        return CommonDialogType is null
            ? new NotSupportedException("Windows Image Acquisition is not installed")
            : null;
    }

    public Exception? CheckForPrinting() => CheckForComponent();

    /// <summary>
    /// Scanning also needs a device.
    /// </summary>
    public Exception? CheckForScanning()
    {
        Exception? ex = CheckForComponent();

        if (ex is not null)
        {
            return ex;
        }

        try
        {
            dynamic deviceManager = Activator.CreateInstance(Type.GetTypeFromProgID(deviceManagerProgID, true)!)!;
            return (int)deviceManager.DeviceInfos.Count > 0 ? null : new InvalidOperationException("No scanner or camera is connected");
        }
        catch (COMException comEx)
        {
            return comEx;
        }
    }

    /// <summary>
    /// Shows the acquisition dialog and writes the picture to fileName (as a bitmap).
    /// </summary>
    public ScanResult Scan(Control? owner, string fileName)
    {
        dynamic dialog = Activator.CreateInstance(CommonDialogType.NotNull(commonDialogProgID))!;

        try
        {
            dynamic? imageFile = dialog.ShowAcquireImage(FormatID: bmpFormatID);

            if (imageFile is null)
            {
                return ScanResult.UserCancelled;
            }

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            imageFile.SaveFile(fileName);
            return ScanResult.Success;
        }
        catch (COMException ex) when (ex.HResult == wiaErrorBusy || ex.HResult == wiaErrorOffline)
        {
            return ScanResult.DeviceBusy;
        }
    }

    /// <summary>
    /// Shows the photo printing wizard for the file.
    /// </summary>
    public void Print(Control? owner, string fileName)
    {
        dynamic dialog = Activator.CreateInstance(CommonDialogType.NotNull(commonDialogProgID))!;
        dynamic vector = Activator.CreateInstance(Type.GetTypeFromProgID("WIA.Vector", true)!)!;
        vector.Add(fileName);
        dialog.ShowPhotoPrintingWizard(vector);
    }
}
