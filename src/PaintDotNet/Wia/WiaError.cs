/*
 * Gives each WIA error HRESULT from WiaHResults an enum name and pairs it, through
 * ExceptionMapping, with an exception type. Each of the 20 members takes its value straight from a
 * WiaHResults constant, so turning an HRESULT into a WiaError is a cast, and Enum.IsDefined tells
 * whether the value has a mapped member. Those constants are all distinct, so no two members
 * alias.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Wia
{
    /// <summary>
    /// Int-backed, so the negative HRESULT constants fit unchanged; an HRESULT outside this list
    /// casts to an unnamed value whose ToString is the number.
    /// </summary>
    internal enum WiaError
    {
        /// <summary>
        /// To add an error, add its constant to WiaHResults and a member here with its own
        /// ExceptionMapping; reusing an existing value would create an alias.
        /// </summary>
        [ExceptionMapping(typeof(WiaBusyException))]
        Busy = WiaHResults.WIA_ERROR_BUSY,
        [ExceptionMapping(typeof(WiaCoverOpenException))]
        CoverOpen = WiaHResults.WIA_ERROR_COVER_OPEN,
        [ExceptionMapping(typeof(WiaDeviceCommunicationException))]
        DeviceCommunication = WiaHResults.WIA_ERROR_DEVICE_COMMUNICATION,
        [ExceptionMapping(typeof(WiaDeviceLockedException))]
        DeviceLocked = WiaHResults.WIA_ERROR_DEVICE_LOCKED,
        [ExceptionMapping(typeof(WiaExceptionInDriverException))]
        ExceptionInDriver = WiaHResults.WIA_ERROR_EXCEPTION_IN_DRIVER,
        [ExceptionMapping(typeof(WiaGeneralErrorException))]
        GeneralError = WiaHResults.WIA_ERROR_GENERAL_ERROR,
        [ExceptionMapping(typeof(WiaIncorrectHardwareSettingException))]
        IncorrectHardwareSetting = WiaHResults.WIA_ERROR_INCORRECT_HARDWARE_SETTING,
        [ExceptionMapping(typeof(WiaInvalidCommandException))]
        InvalidCommand = WiaHResults.WIA_ERROR_INVALID_COMMAND,
        [ExceptionMapping(typeof(WiaInvalidDriverResponseException))]
        InvalidDriverResponse = WiaHResults.WIA_ERROR_INVALID_DRIVER_RESPONSE,
        [ExceptionMapping(typeof(WiaItemDeletedException))]
        ItemDeleted = WiaHResults.WIA_ERROR_ITEM_DELETED,
        [ExceptionMapping(typeof(WiaLampOffException))]
        LampOff = WiaHResults.WIA_ERROR_LAMP_OFF,
        [ExceptionMapping(typeof(WiaMaximumPrinterEndorserCounterException))]
        MaximumPrinterEndorserCounter = WiaHResults.WIA_ERROR_MAXIMUM_PRINTER_ENDORSER_COUNTER,
        [ExceptionMapping(typeof(WiaMultiFeedException))]
        MultiFeed = WiaHResults.WIA_ERROR_MULTI_FEED,
        [ExceptionMapping(typeof(WiaOfflineException))]
        Offline = WiaHResults.WIA_ERROR_OFFLINE,
        [ExceptionMapping(typeof(WiaPaperEmptyException))]
        PaperEmpty = WiaHResults.WIA_ERROR_PAPER_EMPTY,
        [ExceptionMapping(typeof(WiaPaperJamException))]
        PaperJam = WiaHResults.WIA_ERROR_PAPER_JAM,
        [ExceptionMapping(typeof(WiaPaperProblemException))]
        PaperProblem = WiaHResults.WIA_ERROR_PAPER_PROBLEM,
        [ExceptionMapping(typeof(WiaWarmingUpException))]
        WarmingUp = WiaHResults.WIA_ERROR_WARMING_UP,
        [ExceptionMapping(typeof(WiaUserInterventionException))]
        UserIntervention = WiaHResults.WIA_ERROR_USER_INTERVENTION,
        /// <summary>
        /// NoDeviceAvailable is paired with an exception type like every other member.
        /// </summary>
        [ExceptionMapping(typeof(WiaNoDeviceAvailableException))]
        NoDeviceAvailable = WiaHResults.WIA_S_NO_DEVICE_AVAILABLE,
    }
}
