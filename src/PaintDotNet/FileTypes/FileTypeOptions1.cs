/*
 * Holds the plugin options shared across versions: the load and save extension lists and three
 * capability flags. Every setter first calls VerifyNotFrozen, so a value can change only while the
 * inherited freeze state allows it. Extension lists are validated, copied into an array and
 * wrapped with a case-insensitive comparer, which feeds the record's structural equality. The copy
 * constructors take all five values from another options object through CopyFrom. ToString and
 * PrintMembers write the values in record style after whatever the base prints.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Options for how Paint.NET will interact with a file type plugin.
    /// </summary>
    /// <remarks>
    /// This type is an <c>immutable record type</c> and has structural
    /// equality. See the C# language documentation for more information.
    /// </remarks>
    public abstract record FileTypeOptions1
        : PluginOptions,
        IFileTypeOptions1,
        IFileTypeInfoOptionsCommon1
    {
        /// <summary>
        /// Constructs a <see cref="FileTypeOptions"/>.
        /// </summary>
        /// <remarks>
        /// If you need to use a with expression to build a <see cref="FileTypeOptions"/>, it is recommended to
        /// instead call this to start, and chain it together with a with expression. For example:
        /// <c>FileTypeOptions.Create() with { SaveExtensions = [".xyz"] }</c>
        /// </remarks>
        public static FileTypeOptions Create() => new(FileTypeOptionsVersion.Version1);

        /// <summary>
        /// Creates a new instance of the <see cref="FileTypeOptions1"/> class.
        /// </summary>
        private protected FileTypeOptions1()
        {
        }

        /// <summary>
        /// Also passes cloneFrom to PluginOptions, unlike the constructor below, which copies only
        /// the file type values.
        /// </summary>
        private protected FileTypeOptions1(IFileTypeOptions1 cloneFrom)
            : base(cloneFrom)
        {
            this.CopyFrom(cloneFrom);
        }

        private protected FileTypeOptions1(IFileTypeInfoOptionsCommon cloneFrom)
        {
            this.CopyFrom(cloneFrom);
        }

        /// <summary>
        /// Assigns through the property setters, so the extension lists are revalidated and copied,
        /// and VerifyNotFrozen runs on the new object.
        /// </summary>
        private void CopyFrom(IFileTypeInfoOptionsCommon cloneFrom)
        {
            this.LoadExtensions = cloneFrom.LoadExtensions;
            this.SaveExtensions = cloneFrom.SaveExtensions;
            this.IsSavingConfigurable = cloneFrom.IsSavingConfigurable;
            this.SupportsSavingLayers = cloneFrom.SupportsSavingLayers;
            this.SupportsCancellationExceptions = cloneFrom.SupportsCancellationExceptions;
        }

        /// <summary>
        /// Both lists start empty, so new options declare no extensions until a with expression
        /// sets them.
        /// </summary>
        private PaintDotNet.Collections.SequenceEqualityReadOnlyListWrapper<string> saveExtensions = WrapExtensionsList([]);
        private PaintDotNet.Collections.SequenceEqualityReadOnlyListWrapper<string> loadExtensions = WrapExtensionsList([]);

        /// <inheritdoc/>
        public IReadOnlyList<string> LoadExtensions
        {
            get => this.loadExtensions;
            set
            {
                this.VerifyNotFrozen();
                this.loadExtensions = ValidateExtensions(value);
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<string> SaveExtensions
        {
            get => this.saveExtensions;
            set
            {
                this.VerifyNotFrozen();
                this.saveExtensions = ValidateExtensions(value);
            }
        }

        /// <summary>
        /// Example: [".png", "jpg"] fails at index 1 because there is no leading period; "." fails
        /// the length check, and null or "  " fail the whitespace check. The message names the
        /// first bad index.
        /// </summary>
        private static Collections.SequenceEqualityReadOnlyListWrapper<string> ValidateExtensions(IReadOnlyList<string> value)
        {
            Validate.IsNotNull(value, nameof(value));

            var i = 0;
            foreach (var s in value)
            {
                if (string.IsNullOrWhiteSpace(s) || s.Length < 2 || s[0] != '.')
                {
                    throw new ArgumentException($"{nameof(value)}[{i}] is null, only whitespace, doesn't start with a period, or is only a period");
                }
                ++i;
            }

            // ToArray takes a copy, so later changes to the caller's list do not reach these
            // options.
            return WrapExtensionsList(value.ToArray());
        }

        /// <summary>
        /// The wrapper gets StringComparer.OrdinalIgnoreCase as its element comparer, so, for
        /// example, ".PNG" and ".png" count as the same element when records are compared.
        /// </summary>
        private static PaintDotNet.Collections.SequenceEqualityReadOnlyListWrapper<string> WrapExtensionsList(IReadOnlyList<string> extList)
        {
            return new PaintDotNet.Collections.SequenceEqualityReadOnlyListWrapper<string>(
                extList,
                StringComparer.OrdinalIgnoreCase)
                ;
        }

        private bool isSavingConfigurable = false;

        /// <inheritdoc/>
        public bool IsSavingConfigurable
        {
            get => this.isSavingConfigurable;
            set
            {
                this.VerifyNotFrozen();
                this.isSavingConfigurable = value;
            }
        }

        private bool supportsSavingLayers = false;

        /// <inheritdoc/>
        public bool SupportsSavingLayers
        {
            get => this.supportsSavingLayers;
            set
            {
                this.VerifyNotFrozen();
                this.supportsSavingLayers = value;
            }
        }

        /// <summary>
        /// This is the only flag that defaults to true.
        /// </summary>
        private bool supportsCancellationExceptions = true;

        /// <inheritdoc/>
        public bool SupportsCancellationExceptions
        {
            get => this.supportsCancellationExceptions;
            set
            {
                this.VerifyNotFrozen();
                this.supportsCancellationExceptions = value;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("FileTypeOptions1");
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
            // Writes a separator only when the base printed something. It returns true every time
            // because this type always prints its five members.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("LoadExtensions = ");
            builder.Append(this.LoadExtensions);
            builder.Append(", SaveExtensions = ");
            builder.Append(this.SaveExtensions);
            builder.Append(", IsSavingConfigurable = ");
            builder.Append(this.IsSavingConfigurable);
            builder.Append(", SupportsSavingLayers = ");
            builder.Append(this.SupportsSavingLayers);
            builder.Append(", SupportsCancellationExceptions = ");
            builder.Append(this.SupportsCancellationExceptions);

            return true;
        }
    }
}
