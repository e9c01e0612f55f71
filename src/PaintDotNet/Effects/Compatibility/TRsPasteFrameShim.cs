/*
 * Loads an old release of one effect plugin after rewriting its clipboard-reading method in IL
 * text, so that the bitmap comes from this program's clipboard detour. OnCheckIfNeedsShimming
 * matches the file name, a version cap and two attribute strings. OnLoad wraps the path and one
 * transform in an ILTransformedRawAssembly and loads it through the given context. The transform
 * first adds a reference to the detour's assembly. It then streams the lines and replaces the
 * GetImageFromClipboard body with a call whose result is stored into the plugin's _img field.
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
    internal sealed class TRsPasteFrameShim
        : EffectPluginCompatibilityShim
    {
        public TRsPasteFrameShim()
        {
        }

        /// <summary>
        /// All four conditions must hold, and versions up to 1.3.20.9613 qualify. A null assembly
        /// name or definition turns the lifted version comparison or the string checks false.
        /// </summary>
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("TRsPasteFrame.dll", StringComparison.OrdinalIgnoreCase) &&
                metadata.AssemblyName?.Version <= new Version(1, 3, 20, 9613) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "TR's PasteFrame", StringComparison.OrdinalIgnoreCase) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "TR's PasteFrame", StringComparison.OrdinalIgnoreCase))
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
                        new FixGetImageFromClipboardTransform(),
                    });

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }

        /// <summary>
        /// Creates a fresh combined transform on every call and forwards the lines through it.
        /// </summary>
        private sealed class FixGetImageFromClipboardTransform
            : IILTransform
        {
            public FixGetImageFromClipboardTransform()
            {
            }

            public IEnumerable<string> Transform(
                IEnumerable<string> ilLines)
            {
                // The name and version come from the loaded detour type, so the added reference
                // matches the assembly this program uses.
                Assembly pluginsCompatAssembly = typeof(PaintDotNet.Clipboard.ClipboardDetours).Assembly;

                string pluginsCompatAssemblyName = pluginsCompatAssembly.GetName().Name!;
                Version pluginCompatAssemblyVersion = pluginsCompatAssembly.GetName().Version!;

                CombinedILTransform transform = new();

                // The injected call is scoped to the compatibility assembly by name, so the
                // reference added here must exist for the rewritten IL to resolve.
                transform.Add(
                    new AddAssemblyReferenceTransform(
                        pluginsCompatAssemblyName,
                        pluginCompatAssemblyVersion));

                transform.Add(
                    new ReplaceGetImageFromClipboardBodyTransform(
                        pluginsCompatAssemblyName));

                return transform.Transform(ilLines);
            }
        }

        private sealed class ReplaceGetImageFromClipboardBodyTransform
            : IILTransform
        {
            /// <summary>
            /// Simple assembly name placed in brackets in front of the detour type in the emitted
            /// call.
            /// </summary>
            private readonly string pluginsCompatAssemblyName;

            public ReplaceGetImageFromClipboardBodyTransform(string pluginsCompatAssemblyName)
            {
                this.pluginsCompatAssemblyName = pluginsCompatAssemblyName;
            }

            /// <summary>
            /// Works as a lazy iterator that copies up to the header and the opening brace, emits a
            /// new body, skips the old body until its end marker, and then copies the rest. Missing
            /// markers raise a FormatException only when enumeration reaches them.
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

                    // Only the parameterless header line written as "GetImageFromClipboard() cil
                    // managed" matches; call sites lack "cil managed".
                    if (line.Contains("GetImageFromClipboard() cil managed", StringComparison.Ordinal))
                    {
                        found = true;
                        break;
                    }

                    line = null;
                }

                if (!found)
                {
                    throw new FormatException("Could not find the GetImageFromClipboard() method");
                }

                // Copies any lines between the header and the brace. If the input ends first, the
                // end-marker check below throws.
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

                string pluginCompatAssemblyTypeNameFullName = typeof(PaintDotNet.Clipboard.ClipboardDetours).FullName!;
                string pluginCompatAssemblyMethodName = nameof(PaintDotNet.Clipboard.ClipboardDetours.TryGetClipboardBitmap);

                // Stack trace: the first ldarg.0 pushes the target for stfld, and the second is
                // the object argument to the detour. The call pops that argument and pushes a
                // Bitmap, which leaves two items, hence maxstack 2. Then stfld stores the Bitmap
                // into _img on the first reference.
                yield return "    .maxstack  2";
                yield return "    ldarg.0";
                yield return "    ldarg.0";
                yield return $"    call       class [System.Drawing]System.Drawing.Bitmap [{this.pluginsCompatAssemblyName}]{pluginCompatAssemblyTypeNameFullName}::{pluginCompatAssemblyMethodName}(object)";
                yield return "    stfld      class [System.Drawing]System.Drawing.Bitmap TRsPasteFrame.EffectPlugin::_img";
                yield return "    ret";

                bool found2 = false;

                // Old body lines are discarded. The marker line is yielded because, in
                // ildasm-style output, it holds the closing brace.
                while (enumerator.MoveNext())
                {
                    string currentLine = enumerator.Current;

                    if (currentLine.Contains("// end of method EffectPlugin::GetImageFromClipboard", StringComparison.Ordinal))
                    {
                        found2 = true;
                        yield return currentLine;
                        break;
                    }
                }

                if (!found2)
                {
                    throw new FormatException("Could not find the end of the GetImageFromClipboard() method");
                }

                // The remaining lines after the method are copied as they are.
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }
    }
}
