/*
 * Loads compiled shader bytecode for each concrete shader class from an embedded resource in that
 * class's assembly and caches it by type. The subclasses here choose the "cso" extension and a
 * pixel shader profile. The resource name is the type's full name, with '+' turned into '.',
 * followed by the profile and the extension. For example, a nested type N.Outer+Inner deriving
 * from AutoResourcePixelShader_4_0 loads "N.Outer.Inner.ps_4_0.cso". On first access to ID or
 * Buffer, each instance copies its type's cached (ID, bytes) pair, and one static lock guards both
 * the cache and that per-instance field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1
{
    internal abstract class AutoResourcePixelShader
        : AutoResourceShader
    {
        protected override string GetResourceExtension()
        {
            return "cso";
        }
    }

    internal abstract class AutoResourcePixelShader_4_0
        : AutoResourcePixelShader
    {
        protected sealed override string GetShaderProfileName() => "ps_4_0";
    }

    internal abstract class AutoResourcePixelShader_4_0_Level_9_1
        : AutoResourcePixelShader
    {
        protected sealed override string GetShaderProfileName() => "ps_4_0_level_9_1";
    }

    internal abstract class AutoResourceShader
        : Shader
    {
        private static readonly object sync = new object();
        /// <summary>
        /// Keyed by the concrete runtime type, so every instance of one shader class shares a
        /// single load.
        /// </summary>
        private static readonly Dictionary<Type, (Guid id, byte[] data)> staticDataCache = new();

        private (Guid id, byte[] data)? data = null;

        protected abstract string GetShaderProfileName();
        protected abstract string GetResourceExtension();

        private static (Guid id, byte[] data) GetCachedData(AutoResourceShader instance)
        {
            Validate.IsNotNull(instance, nameof(instance));

            var instanceType = instance.GetType();

            lock (sync)
            {
                if (!staticDataCache.TryGetValue(instanceType, out var cachedDataTuple))
                {
                    // The Guid is created once per type when that type is first loaded, so all
                    // instances of the type report the same ID within the process.
                    cachedDataTuple.id = Guid.NewGuid();

                    string shaderProfileName = instance.GetShaderProfileName();
                    string resourceExtension = instance.GetResourceExtension();
                    string fullName = instanceType.FullName!.Replace('+', '.');
                    string resourceName = fullName + "." + shaderProfileName + "." + resourceExtension;

                    using (Stream s = instanceType.Assembly.GetManifestResourceStream(resourceName)!)
                    using (BinaryReader reader = new BinaryReader(s))
                    {
                        // The checked cast throws OverflowException if a resource is longer than
                        // int.MaxValue bytes.
                        cachedDataTuple.data = reader.ReadBytes(checked((int)s.Length));
                    }

                    staticDataCache.Add(instanceType, cachedDataTuple);
                }

                return cachedDataTuple;
            }
        }

        public sealed override Guid ID
        {
            get
            {
                this.EnsureInitialized();
                return this.data!.Value.id;
            }
        }

        public sealed override IReadOnlyList<byte> Buffer
        {
            get
            {
                this.EnsureInitialized();
                return this.data!.Value.data;
            }
        }

        private void EnsureInitialized()
        {
            // GetCachedData takes the same lock again; Monitor locks are reentrant, so this
            // nesting does not block.
            lock (sync)
            {
                if (this.data is null)
                {
                    this.data = GetCachedData(this);
                }
            }
        }
    }
}
