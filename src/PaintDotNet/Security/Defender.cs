/*
 * Reports whether controlled folder access is switched on by reading its registry value under the
 * local machine hive. A read that throws a non-critical exception counts as off.
 */
using System;
using Microsoft.Win32;

namespace PaintDotNet.Security;

internal static class Defender
{
    public static bool IsControlledFolderAccessEnabled
    {
        get
        {
            object? valueObj;

            try
            {
                valueObj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows Defender\Windows Defender Exploit Guard\Controlled Folder Access", "EnableControlledFolderAccess", null);
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                // it's undocumented what kind of exceptions it may throw when the key or value doesn't exist
                return false;
            }

            int value;

            // Only an int value counts, and a missing value or any other type is treated as off.
            // Example: 1 gives true, while 0 or 2 give false.
            if (valueObj is not null and int valueInt)
            {
                value = valueInt;
            }
            else
            {
                return false;
            }

            return value == 1;
        }
    }
}
