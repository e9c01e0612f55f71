/*
 * Detects one old version of a paste-frame effect plugin and loads it with its IL rewritten.
 * Detection requires a matching file name, version, title and product. Loading runs two transforms
 * over the disassembled IL text. The first adds a reference to the assembly that holds
 * ClipboardDetours. The second replaces the body of GetImageFromClipboard with a call to
 * ClipboardDetours.TryGetClipboardBitmap, whose result is stored in the plugin's _img field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PaintDotNet.Clipboard;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class TRsPasteFrameShim
        : EffectPluginCompatibilityShim
    {
        public TRsPasteFrameShim()
            : base()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // All four checks must pass; the title and product are compared case-insensitively,
            // and a null definition makes string.Equals false.
            if (metadata.AssemblyFileName.Equals("TRsPasteFrame.dll", StringComparison.OrdinalIgnoreCase)
                && metadata.AssemblyName?.Version <= new Version(1, 3, 20, 9613)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "TR's PasteFrame", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "TR's PasteFrame", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The IL transform is applied to the raw assembly before the load context loads it.
            var rawAssembly = new ILTransformedRawAssembly(pluginAssemblyPath, new FixGetImageFromClipboardTransform());
            return loadContext.LoadFromRawAssembly(rawAssembly);
        }

        private sealed class FixGetImageFromClipboardTransform
            : IILTransform
        {
            public FixGetImageFromClipboardTransform()
            {
            }

            public IEnumerable<string> Transform(IEnumerable<string> ilLines)
            {
                // The reference name and version are taken from the running assembly that holds
                // ClipboardDetours, so the injected call resolves to that assembly.
                var paintDotNetClipboardAssembly = typeof(ClipboardDetours).Assembly;
                string pluginsCompatAssemblyName = paintDotNetClipboardAssembly.GetName().Name!;
                var pluginsCompatAssemblyVersion = paintDotNetClipboardAssembly.GetName().Version!;

                // CombinedILTransform runs both transforms over the same stream of IL lines.
                var transform = new CombinedILTransform();
                transform.Add(new AddAssemblyReferenceTransform(pluginsCompatAssemblyName, pluginsCompatAssemblyVersion));
                transform.Add(new ReplaceGetImageFromClipboardBodyTransform(pluginsCompatAssemblyName));
                return transform.Transform(ilLines);
            }
        }

        private sealed class ReplaceGetImageFromClipboardBodyTransform
            : IILTransform
        {
            private readonly string pluginsCompatAssemblyName;

            public ReplaceGetImageFromClipboardBodyTransform(string pluginsCompatAssemblyName)
            {
                this.pluginsCompatAssemblyName = pluginsCompatAssemblyName;
            }

            /// <summary>
            /// Works in four phases over the lines: copy through the method header, emit a new
            /// body, drop the old body up to its end marker, then copy the rest. As an iterator it
            /// runs lazily, so its exceptions surface while the lines are enumerated.
            /// </summary>
            public IEnumerable<string> Transform(IEnumerable<string> ilLines)
            {
                using IEnumerator<string> lineEnumerator = ilLines.GetEnumerator();
                bool foundStart = false;

                while (lineEnumerator.MoveNext())
                {
                    string currentLine = lineEnumerator.Current;
                    // The signature line itself is passed through before the loop stops.
                    yield return currentLine;

                    if (currentLine.Contains("GetImageFromClipboard() cil managed", StringComparison.Ordinal))
                    {
                        foundStart = true;
                        break;
                    }
                }

                if (!foundStart)
                {
                    // A missing method stops the load instead of letting the plugin load
                    // unchanged.
                    throw new FormatException("Could not find the GetImageFromClipboard() method");
                }

                // copy through the opening '{'
                while (lineEnumerator.MoveNext())
                {
                    string currentLine = lineEnumerator.Current;
                    yield return currentLine;

                    // Only a line that is exactly "{" after trimming counts as the body's opening
                    // brace.
                    if (currentLine.Trim() == "{")
                    {
                        break;
                    }
                }

                string className = typeof(ClipboardDetours).FullName!;
                string methodName = nameof(ClipboardDetours.TryGetClipboardBitmap);

                // The new body pushes this twice: one copy is the object argument to the call, and
                // the other is the target of stfld that stores the returned Bitmap in _img. That
                // is why maxstack is 2.
                yield return "    .maxstack  2";
                yield return "    ldarg.0";
                yield return "    ldarg.0";
                yield return $"    call       class [System.Drawing]System.Drawing.Bitmap [{this.pluginsCompatAssemblyName}]{className}::{methodName}(object)";
                yield return "    stfld      class [System.Drawing]System.Drawing.Bitmap TRsPasteFrame.EffectPlugin::_img";
                yield return "    ret";

                // skip until "// end of method EffectPlugin::GetImageFromClipboard"
                bool foundEnd = false;

                // Every line of the original body is dropped; only the line with the end marker is
                // kept.
                while (lineEnumerator.MoveNext())
                {
                    string currentLine = lineEnumerator.Current;
                    if (currentLine.Contains("// end of method EffectPlugin::GetImageFromClipboard", StringComparison.Ordinal))
                    {
                        foundEnd = true;
                        yield return currentLine;
                        break;
                    }
                }

                if (!foundEnd)
                {
                    throw new FormatException("Could not find the end of the GetImageFromClipboard() method");
                }

                // Everything after the method is copied unchanged.
                while (lineEnumerator.MoveNext())
                {
                    yield return lineEnumerator.Current;
                }
            }
        }
    }
}
