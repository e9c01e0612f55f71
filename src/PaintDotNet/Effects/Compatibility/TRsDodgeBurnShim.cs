/*
 * Loads an old release of one effect plugin after rewriting a method in its IL text, so that the
 * method calls a replacement in this program's compatibility assembly. OnCheckIfNeedsShimming
 * decides whether the shim applies. OnLoad then passes the plugin path and one transform to an
 * ILTransformedRawAssembly and loads the result through the given load context. That transform
 * chains two steps: it adds a reference to the assembly holding the replacement, then it streams
 * the IL lines and swaps the CloneBitmap body for a forwarding call.
 */
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class TRsDodgeBurnShim
        : EffectPluginCompatibilityShim
    {
        public TRsDodgeBurnShim()
        {
        }

        /// <summary>
        /// All four conditions must hold, and any version at or below 1.4.0.33503 qualifies. A
        /// missing assembly name or definition makes the null-propagated comparisons false, so such
        /// files are not shimmed.
        /// </summary>
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("TRsDodgeBurn.dll", StringComparison.OrdinalIgnoreCase) &&
                metadata.AssemblyName?.Version <= new Version(1, 4, 0, 33503) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "TR's Dodge and Burn", StringComparison.OrdinalIgnoreCase) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "TR's Dodge and Burn", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly rawAssembly =
                new(
                    pluginAssemblyPath,
                    new IILTransform[]
                    {
                        new FixCloneBitmapTransform(),
                    });

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }

        /// <summary>
        /// Builds a new combined transform on each call and forwards the lines through it.
        /// </summary>
        private sealed class FixCloneBitmapTransform
            : IILTransform
        {
            public FixCloneBitmapTransform()
            {
            }

            public IEnumerable<string> Transform(
                IEnumerable<string> ilLines)
            {
                // The compatibility assembly is found from the detour type itself, so the injected
                // reference names the assembly that this program actually has loaded.
                Assembly pluginsCompatAssembly = typeof(TRsDodgeBurn.MyUtilsDetours).Assembly;

                string pluginsCompatAssemblyName = pluginsCompatAssembly.GetName().Name!;
                Version pluginCompatAssemblyVersion = pluginsCompatAssembly.GetName().Version!;

                // The injected call below names the compatibility assembly in brackets, so the IL
                // also needs the reference that the first transform adds.
                CombinedILTransform transform = new();

                transform.Add(
                    new AddAssemblyReferenceTransform(
                        pluginsCompatAssemblyName,
                        pluginCompatAssemblyVersion));

                transform.Add(
                    new ReplaceCloneBitmapBodyTransform(
                        pluginsCompatAssemblyName));

                return transform.Transform(ilLines);
            }
        }

        private sealed class ReplaceCloneBitmapBodyTransform
            : IILTransform
        {
            /// <summary>
            /// Simple name of the compatibility assembly, used as the bracketed scope in the
            /// injected call instruction.
            /// </summary>
            private readonly string pluginsCompatAssemblyName;

            public ReplaceCloneBitmapBodyTransform(string pluginsCompatAssemblyName)
            {
                this.pluginsCompatAssemblyName = pluginsCompatAssemblyName;
            }

            /// <summary>
            /// Works as a lazy iterator in phases. It copies lines up to the method header, copies
            /// lines up to the opening brace, emits a new body, drops the old body up to its end
            /// marker, and then copies the rest. Because it is an iterator, the FormatExceptions
            /// surface only when the caller enumerates that far.
            /// </summary>
            public IEnumerable<string> Transform(
                IEnumerable<string> ilLines)
            {
                using IEnumerator<string> enumerator = ilLines.GetEnumerator();

                bool found = false;

                string? line = null;

                while (enumerator.MoveNext())
                {
                    line = enumerator.Current;
                    yield return line;

                    // Requiring both "CloneBitmap(" and " cil managed" matches the method header
                    // rather than call sites. The first matching line wins.
                    if (line.Contains("CloneBitmap(", StringComparison.Ordinal) &&
                        line.Contains(" cil managed", StringComparison.Ordinal))
                    {
                        found = true;
                        break;
                    }

                    line = null;
                }

                if (!found)
                {
                    throw new FormatException("Could not find the CloneBitmap() method");
                }

                // Lines between the header and the brace are copied unchanged. If no brace turns
                // up, this loop drains the input, and the end-marker search below throws instead.
                while (enumerator.MoveNext())
                {
                    line = enumerator.Current;
                    yield return line;

                    if (line.Trim() == "{")
                    {
                        break;
                    }

                    line = null;
                }

                string pluginCompatAssemblyTypeNameFullName = typeof(TRsDodgeBurn.MyUtilsDetours).FullName!;
                string pluginCompatAssemblyMethodName = nameof(TRsDodgeBurn.MyUtilsDetours.CloneBitmap);

                // The new body passes argument 0 to the detour, whose signature takes one Bitmap
                // and returns one, and returns the detour's result. A stack depth of one is
                // enough.
                yield return "    .maxstack  1";
                yield return "    ldarg.0";
                yield return $"    call       class [System.Drawing]System.Drawing.Bitmap [{this.pluginsCompatAssemblyName}]{pluginCompatAssemblyTypeNameFullName}::{pluginCompatAssemblyMethodName}(class [System.Drawing]System.Drawing.Bitmap)";
                yield return "    ret";

                bool found2 = false;

                // Old body lines, including locals and nested braces, are consumed without being
                // yielded. Only the end-of-method marker line is kept; in ildasm-style text it
                // carries the method's closing brace.
                while (enumerator.MoveNext())
                {
                    string currentLine = enumerator.Current;

                    if (currentLine.Contains("// end of method MyUtils::CloneBitmap", StringComparison.Ordinal))
                    {
                        found2 = true;
                        yield return currentLine;
                        break;
                    }
                }

                if (!found2)
                {
                    throw new FormatException("Could not find the end of the CloneBitmap() method");
                }

                // Everything after the rewritten method passes through unchanged.
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }
    }
}
