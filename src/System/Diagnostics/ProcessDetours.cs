namespace System.Diagnostics;

/// <summary>
/// Where FixProcessStartMethodTransform points a plugin's calls of Process.Start. Plugins written for
/// the older runtime open web pages and documents with Process.Start, which there went through the
/// shell; this runtime starts only executables unless UseShellExecute is set, so these overloads
/// (one for each Process.Start overload that returns a Process) set it.
/// </summary>
internal static class ProcessDetours
{
    public static Process? StartWithShellExecute(ProcessStartInfo startInfo)
    {
        ArgumentNullException.ThrowIfNull(startInfo);
        startInfo.UseShellExecute = true;
        return Process.Start(startInfo);
    }

    public static Process? StartWithShellExecute(string fileName)
    {
        return StartWithShellExecute(new ProcessStartInfo(fileName));
    }

    public static Process? StartWithShellExecute(string fileName, string arguments)
    {
        return StartWithShellExecute(new ProcessStartInfo(fileName, arguments));
    }

    public static Process? StartWithShellExecute(string fileName, string userName, System.Security.SecureString password, string domain)
    {
        return StartWithShellExecute(new ProcessStartInfo(fileName) { UserName = userName, Password = password, Domain = domain });
    }

    public static Process? StartWithShellExecute(string fileName, string arguments, string userName, System.Security.SecureString password, string domain)
    {
        return StartWithShellExecute(new ProcessStartInfo(fileName, arguments) { UserName = userName, Password = password, Domain = domain });
    }
}
