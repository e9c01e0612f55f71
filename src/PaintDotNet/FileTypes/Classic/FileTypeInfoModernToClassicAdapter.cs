/*
 * Wraps a modern file type description so it can be used wherever the classic file type info
 * interface is expected. The constructor takes its own reference to the modern info and converts
 * its options to classic form once, freezing them. Identity properties forward to the modern info.
 * GetInstance builds the classic file type on its first call and caches it. Two adapters are equal
 * when their wrapped modern infos are equal, and the hash code comes from that same object, so
 * equality and hashing agree.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class FileTypeInfoModernToClassicAdapter
        : RefTrackedObject,
          PaintDotNet.IFileTypeInfo,
          IEquatable<IPluginInfo>,
          IEquatable<PaintDotNet.IFileTypeInfo>
    {
        private IFileTypeInfo infoModern;
        private readonly PaintDotNet.FileTypeOptions optionsClassic;
        private PaintDotNet.FileType? fileTypeClassic;

        public FileTypeInfoModernToClassicAdapter(IFileTypeInfo infoModern)
        {
            // A separate reference is taken here and released in Dispose through
            // DisposableUtil.Free.
            this.infoModern = infoModern.CreateRef();
            // Converted and frozen once here, so Options returns this same instance on every call.
            this.optionsClassic = infoModern.ToClassicFileTypeOptions().ToFrozen();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.infoModern, disposing);
            base.Dispose(disposing);
        }

        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            return ObjectRefEquatableUtil.Equals<IPluginInfo>(this, obj);
        }

        public bool Equals(IPluginInfo? other)
        {
            if (other is null)
            {
                return false;
            }

            // Plugin infos that cannot be cast to the classic file type info compare unequal.
            using var otherRef = other.TryCastOrCreateRef<PaintDotNet.IFileTypeInfo>();
            if (!otherRef.HasRef)
            {
                return false;
            }

            return Equals(otherRef.Ref);
        }

        public bool Equals(PaintDotNet.IFileTypeInfo? other)
        {
            // The innermost object behind other must itself be one of these adapters; anything
            // else, including null, compares unequal.
            var otherInfoModernToClassicAdapter = other?.GetInnermostRef() as FileTypeInfoModernToClassicAdapter;
            if (otherInfoModernToClassicAdapter is null)
            {
                return false;
            }

            return Equals(otherInfoModernToClassicAdapter);
        }

        private bool Equals(FileTypeInfoModernToClassicAdapter other)
        {
            // Equality is decided only by the wrapped modern infos, matching GetHashCode below.
            return infoModern.Equals(other.infoModern);
        }

        public override int GetHashCode()
        {
            return this.infoModern.GetHashCode();
        }

        public PluginType PluginType => PluginType.FileType;
        public Type Type => infoModern.Type;
        public string AssemblyLocation => infoModern.AssemblyLocation;
        public string Name => infoModern.Name;
        public PaintDotNet.FileTypeOptions Options => optionsClassic;
        public IPluginSupportInfo SupportInfo => infoModern.SupportInfo;
        public bool IsBuiltIn => infoModern.IsBuiltIn;

        public PaintDotNet.FileType GetInstance()
        {
            // The classic file type is built only while the cached field is still null.
            if (this.fileTypeClassic is null)
            {
                var fileTypeModern = this.infoModern.CreateInstance();
                PaintDotNet.FileType fileTypeClassic;

                // A modern file type may supply its own classic adapter; when TryCreateRef yields
                // null, the generic FileTypeModernToClassicAdapter is used instead.
                using (var modernToClassicAdapterFactory = fileTypeModern.TryCreateRef<IFileTypeModernToClassicAdapterFactory>())
                {
                    if (modernToClassicAdapterFactory is not null)
                    {
                        fileTypeClassic = modernToClassicAdapterFactory.CreateModernToClassicAdapter();
                    }
                    else
                    {
                        fileTypeClassic = new FileTypeModernToClassicAdapter(fileTypeModern);
                    }

                    // If another thread stored an instance first, ??= keeps that one, so callers
                    // share a single cached object.
                    lock (this.Sync)
                    {
                        this.fileTypeClassic ??= fileTypeClassic;
                    }
                }
            }

            return this.fileTypeClassic;
        }
    }
}
