/*
 * Wraps a native call that creates or updates an application profile. The call is timed inside a
 * trace event scope, and the status it returns is passed back unchanged.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.SystemLayer
{
    internal static class NvApiHelpers
    {
        public static NvAPI_Status EstablishApplicationProfile(string profileName, string appName, string userFriendlyName)
        {
            using BeginEventScope namedEvent = Systrace.BeginEvent($"{nameof(NvApiHelpers)}::EstablishApplicationProfile");
            return PdnNativeMethods.EstablishNvApiApplicationProfile(profileName, appName, userFriendlyName);
        }
    }
}
