/*
 * Defines the sealed, immutable options record a file type plugin returns, adding a format version
 * to the properties inherited from FileTypeOptions1. Instances come from FileTypeOptions1.Create()
 * or from internal copy constructors. The public parameterless constructor is an obsolete-as-error
 * member that also throws. Every version that reaches a constructor goes through ValidateVersion,
 * which rejects negative values and anything newer than Version1.
 */
using PaintDotNet.ComponentModel;
using System;
using System.ComponentModel;
using System.Text;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Options for how Paint.NET will interact with a file type plugin.
    /// Use a <c>with</c> expression to change values; for example:
    /// <c>FileTypeOptions.Create() with { SaveExtensions = [".xyz"] }</c>
    /// </summary>
    /// <remarks>
    /// This type is an <c>immutable record type</c> and has structural
    /// equality. See the C# language documentation for more information.
    /// </remarks>
    public sealed record FileTypeOptions
        : FileTypeOptions1,
        IFileTypeOptions,
        IFileTypeInfoOptionsCommon
    {
        /// <summary>
        /// error: true turns any source use into a compile error, and the body throws if the
        /// constructor is reached anyway.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Instead of the constructor, use the static Create() method and 'with' syntax. For example: FileTypeOptions.Create() with { SaveExtensions = [\".xyz\"], IsSavingConfigurable = true }", error: true)]
        public FileTypeOptions() => throw new NotSupportedException();

        internal FileTypeOptions(FileTypeOptionsVersion version)
        {
            this.version = ValidateVersion(version);
        }

        internal FileTypeOptions(IFileTypeOptions cloneFrom)
            : base(cloneFrom)
        {
            this.version = ValidateVersion(cloneFrom.Version);
        }

        /// <summary>
        /// Copies only the file type values. A source that is not a full IFileTypeOptions carries
        /// no version, so Version1 is assumed.
        /// </summary>
        internal FileTypeOptions(IFileTypeInfoOptionsCommon cloneFrom)
            : base(cloneFrom)
        {
            this.version = cloneFrom is IFileTypeOptions fto
                ? ValidateVersion(fto.Version)
                : FileTypeOptionsVersion.Version1;
        }

        /// <summary>
        /// Example: a plugin that asks for a version above Version1 gets an ArgumentException
        /// saying a newer Paint.NET is required, with the enum error as its inner exception.
        /// </summary>
        private static FileTypeOptionsVersion ValidateVersion(FileTypeOptionsVersion version)
        {
            if (version < 0)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(version);
            }

            if (version > FileTypeOptionsVersion.Version1)
            {
                throw new ArgumentException("This plugin requires a newer version of Paint.NET.", ExceptionUtil.InvalidEnumArgumentException(version));
            }

            return version;
        }

        /// <summary>
        /// Compares the assembly of the runtime type with the assembly that defines
        /// FileTypeOptions.
        /// </summary>
        private protected override sealed bool CheckAssembly()
        {
            return this.GetType().Assembly == typeof(FileTypeOptions).Assembly;
        }

        internal FileTypeOptionsVersion Version => this.version;

        FileTypeOptionsVersion IFileTypeOptions.Version => this.Version;

        /// <summary>
        /// A with expression with no changes copies every field through the record copy
        /// constructor, the version included.
        /// </summary>
        FileTypeOptions IFileTypeOptions.Clone() => this with { };

        /// <inheritdoc/>
        public override string ToString()
        {
            // Produces record-style text such as "FileTypeOptions { LoadExtensions = ... }",
            // adding the space before the brace only when PrintMembers wrote something.
            var sb = new System.Text.StringBuilder();
            sb.Append("FileTypeOptions");
            sb.Append(" { ");
            if (this.PrintMembers(sb))
            {
                sb.Append(' ');
            }

            sb.Append('}');
            return sb.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
        {
            // Adds nothing of its own, so Version never appears in ToString output.
            return base.PrintMembers(builder);
        }

        private readonly FileTypeOptionsVersion version;
    }
}
