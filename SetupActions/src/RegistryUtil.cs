/*
 * Wraps Windows registry reads, writes and deletions so that each operation is logged and each
 * change gets up to three attempts. Reads go through Registry.GetValue with a private sentinel, so
 * a missing value, a missing key and an exception all fall back to the caller's default. Writes
 * and deletions split into a public method and a private Impl: the public method hands a lambda to
 * RunWithRetry, and the Impl builds the full key name for the log and makes the change. The Try
 * variants catch whatever the final retry rethrows and return false instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;

namespace PaintDotNet.SetupActions
{
    internal static class RegistryUtil
    {
        private const bool enableWrites = true;
        /// <summary>
        /// Private sentinel passed as the GetValue default, so an absent value can be told apart
        /// from a present one; no data read from the registry can be this object.
        /// </summary>
        private static readonly object notFoundValue = new();

        /// <summary>
        /// Returns the stored value, or defaultValue when the value name is absent, the key is
        /// absent or the read throws. The exception path returns without logging, while the other
        /// two paths log the outcome.
        /// </summary>
        public static object? TryGetValue(
            RegistryHive hive,
            string keyName,
            string? valueName,
            object? defaultValue = null)
        {
            var fullKeyName = GetFullKeyName(hive, keyName);
            var valueNameText = GetValueNameText(valueName);

            object value;

            try
            {
                value = Registry.GetValue(
                    fullKeyName,
                    valueName,
                    defaultValue: notFoundValue)!;
            }
            catch (Exception)
            {
                return defaultValue;
            }

            // Compared by reference to the sentinel; a null result means the key itself is missing.
            bool getSucceeded = value is not null && value != notFoundValue;

            if (getSucceeded)
            {
                object? result = getSucceeded ? value : null;
                var valueText = GetValueText(result);

                Logging.WriteLine($"registry value retrieved: {fullKeyName}\\{valueNameText} = {valueText}");

                return result;
            }
            else
            {
                Logging.WriteLine($"registry value did not exist: {fullKeyName}\\{valueNameText}");

                return defaultValue;
            }
        }

        /// <summary>
        /// Writes the value with up to three attempts in total; after the last failure the
        /// exception reaches the caller.
        /// </summary>
        public static void SetValue(
            RegistryHive hive,
            string keyName,
            string valueName,
            object value,
            RegistryValueKind? valueKind = null)
        {
            RunWithRetry(() => SetValueImpl(hive, keyName, valueName, value, valueKind));
        }

        private static void SetValueImpl(
            RegistryHive hive,
            string keyName,
            string valueName,
            object value,
            RegistryValueKind? valueKind)
        {
            var fullKeyName = GetFullKeyName(hive, keyName);
            var valueNameText = GetValueNameText(valueName);
            var valueText = GetValueText(value, valueKind);

            Logging.WriteLine($"setting registry value: {fullKeyName}\\{valueNameText} = {valueText}");

            // Registry.SetValue creates the key if it does not exist. Without a kind, it infers
            // the registry type from the runtime type of value, so an int is stored as a DWORD and
            // a string as a string value.
            if (!valueKind.HasValue)
            {
                Registry.SetValue(fullKeyName, valueName, value);
            }
            else
            {
                Registry.SetValue(fullKeyName, valueName, value, valueKind.Value);
            }
        }

        /// <summary>
        /// Same write as SetValue, but a failure that survives every retry is logged and reported
        /// as false rather than thrown.
        /// </summary>
        public static bool TrySetValue(
            RegistryHive hive,
            string keyName,
            string valueName,
            object value,
            RegistryValueKind? valueKind = null)
        {
            try
            {
                SetValue(hive, keyName, valueName, value, valueKind);
                return true;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"could not set registry value -- exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// A null valueName targets the key's default value. With throwOnMissing false, a missing
        /// key or value is a no-op; with true, either one throws. Because RunWithRetry retries
        /// every exception, the missing case runs three times, with two 50 ms pauses, before the
        /// exception escapes.
        /// </summary>
        public static void DeleteValue(
            RegistryHive hive,
            string keyName,
            string? valueName,
            bool throwOnMissing = false)
        {
            RunWithRetry(() => DeleteValueImpl(hive, keyName, valueName, throwOnMissing));
        }

        private static void DeleteValueImpl(
            RegistryHive hive,
            string keyName,
            string? valueName,
            bool throwOnMissing)
        {
            string fullKeyName = GetFullKeyName(hive, keyName);
            string valueNameText = GetValueNameText(valueName);

            Logging.WriteLine($"deleting registry value: {fullKeyName}\\{valueNameText}");

            // RegistryView.Default follows the bitness of the running process.
            using var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);

            // OpenSubKey returns null rather than throwing when the key is absent; write access is
            // required for DeleteValue.
            using var keyNameKey = baseKey.OpenSubKey(keyName, writable: true);

            if (keyNameKey is null)
            {
                if (throwOnMissing)
                {
                    throw new KeyNotFoundException(fullKeyName);
                }
            }
            else
            {
                if (valueName is null)
                {
                    // The empty name addresses the key's unnamed default value.
                    keyNameKey.DeleteValue(string.Empty, throwOnMissing);
                }
                else
                {
                    keyNameKey.DeleteValue(valueName, throwOnMissing);
                }
            }
        }

        /// <summary>
        /// Unlike DeleteValue, failOnMissing defaults to true here, so a missing key or value
        /// returns false after the retries instead of succeeding silently.
        /// </summary>
        public static bool TryDeleteValue(
            RegistryHive hive,
            string keyName,
            string? valueName,
            bool failOnMissing = true)
        {
            try
            {
                DeleteValue(hive, keyName, valueName, failOnMissing);
                return true;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"could not delete registry value -- exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Removes the key together with all its subkeys and values, retried like the other
        /// changes. With throwOnMissing true, RegistryKey.DeleteSubKeyTree raises ArgumentException
        /// for an absent key.
        /// </summary>
        public static void DeleteSubKeyTree(
            RegistryHive hive,
            string keyName,
            bool throwOnMissing = false)
        {
            RunWithRetry(() => DeleteSubKeyTreeImpl(hive, keyName, throwOnMissing));
        }

        private static void DeleteSubKeyTreeImpl(
            RegistryHive hive,
            string keyName,
            bool throwOnMissing)
        {
            var fullKeyName = GetFullKeyName(hive, keyName);

            Logging.WriteLine($"deleting registry subkey tree: {fullKeyName}");

            using var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);

            baseKey.DeleteSubKeyTree(keyName, throwOnMissing);
        }

        /// <summary>
        /// Defaults to failing on a missing key, so an absent tree returns false.
        /// </summary>
        public static bool TryDeleteSubKeyTree(
            RegistryHive hive,
            string keyName,
            bool failOnMissing = true)
        {
            try
            {
                DeleteSubKeyTree(hive, keyName, failOnMissing);
                return true;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"could not delete registry subkey tree -- exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Joins the hive's name and keyName with a backslash. The static Registry methods used for
        /// reads and writes take this full path, and every log line shows it.
        /// </summary>
        private static string GetFullKeyName(RegistryHive hive, string keyName)
        {
            var hiveName = hive.GetName();
            var fullKeyName = hiveName + @"\" + keyName;
            return fullKeyName;
        }

        /// <summary>
        /// The (Default) text appears only in log lines; the registry calls themselves receive null
        /// or the empty string.
        /// </summary>
        private static string GetValueNameText(string? valueName) => valueName ?? "(Default)";

        /// <summary>
        /// Formats a value for the log: strings are wrapped in double quotes, null shows the «null»
        /// marker, and anything else uses its ToString text.
        /// </summary>
        private static string GetValueText(object? value, RegistryValueKind? valueKind = null)
        {
            if (value is string str)
            {
                return $"\"{str}\"";
            }
            else if (value is null)
            {
                return "«null»";
            }
            else
            {
                return (value?.ToString()).ValueOrDefault("«null»");
            }
        }

        /// <summary>
        /// retries is the total number of attempts, not extra ones. With 3, attempts 0 and 1 each
        /// log and sleep 50 ms on failure, and attempt 2 logs giving up and rethrows with its
        /// original stack. A success on any attempt returns at once.
        /// </summary>
        private static void RunWithRetry(Action action, int retries = 3)
        {
            for (int i = 0; i < retries; ++i)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception ex)
                {
                    Logging.WriteLine($"... failed, exception: {ex}");

                    if (i == retries - 1)
                    {
                        Logging.WriteLine($"giving up");
                        throw;
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                }
            }

            // Reached only when retries is zero or less, because every pass through the loop
            // either returns or, on its last attempt, throws; in that case the action never runs.
            throw new UnreachableException();
        }
    }
}
