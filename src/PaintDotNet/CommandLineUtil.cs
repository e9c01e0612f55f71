using System;

namespace PaintDotNet
{
    /// <summary>
    /// Reads switches out of a command line. A switch is matched without regard to case. One
    /// that ends with '=' (for example "PROGRAMSGROUP=") takes the rest of the argument as its
    /// value; any other must be the whole argument.
    /// </summary>
    internal static class CommandLineUtil
    {
        /// <summary>
        /// Looks for the first argument that matches <paramref name="name"/> and removes it from
        /// <paramref name="args"/>. Returns false, with a null value, when there is none.
        /// </summary>
        public static bool TryRemoveArg(ref string[] args, string name, out string? value)
        {
            ArgumentNullException.ThrowIfNull(args);
            ArgumentException.ThrowIfNullOrEmpty(name);

            bool takesValue = name.EndsWith('=');

            for (int i = 0; i < args.Length; ++i)
            {
                string arg = args[i];
                bool isMatch = takesValue
                    ? arg is not null && arg.StartsWith(name, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(arg, name, StringComparison.OrdinalIgnoreCase);

                if (isMatch)
                {
                    value = arg!.Substring(name.Length);

                    string[] newArgs = new string[args.Length - 1];
                    Array.Copy(args, 0, newArgs, 0, i);
                    Array.Copy(args, i + 1, newArgs, i, args.Length - i - 1);
                    args = newArgs;
                    return true;
                }
            }

            value = null;
            return false;
        }
    }
}
