// Stand-in for the TerraFX.Interop.Windows package, written by hand: the winnt.h privilege name
// that the generator (gen/gen.py) does not write (it is a string #define, TEXT("...")).
#pragma warning disable CS1591

namespace TerraFX.Interop.Windows;

public static unsafe partial class Windows
{
    /// <summary>SE_SHUTDOWN_NAME (winnt.h): the privilege needed to shut down the local system.</summary>
    public const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
}
