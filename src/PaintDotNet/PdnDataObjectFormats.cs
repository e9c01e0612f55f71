using System;
using WFDataFormats = System.Windows.Forms.DataFormats;

namespace PaintDotNet
{
    /// <summary>
    /// Provides access to the standard data formats that are used with
    /// <see cref="IPdnDataObject"/>.
    /// </summary>
    public static class PdnDataObjectFormats
    {
        /// <summary>
        /// Specifies a Windows Bitmap (BMP) picture.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents a Windows Bitmap (BMP) picture.
        /// </returns>
        public static string Bitmap
        {
            // Each property forwards to the Windows Forms constant on every read, so values always
            // match what the Windows Forms clipboard and drag-and-drop code expect.
            get
            {
                // Format names are compared as strings by the data object, so callers should use
                // these properties rather than retyping the literal names.
                return WFDataFormats.Bitmap;
            }
        }

        /// <summary>
        /// Specifies text consisting of lines of values delimited by commas.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents text consisting of lines
        /// of values delimited by commas.
        /// </returns>
        public static string CommaSeparatedValue
        {
            get
            {
                // Forwarded unchanged from Windows Forms; the same string must be used when
                // setting and when querying data.
                return WFDataFormats.CommaSeparatedValue;
            }
        }

        /// <summary>
        /// Specifies a Windows DIB (device-independent bitmap) picture.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents a Windows DIB (device-independent
        /// bitmap) picture.
        /// </returns>
        public static string Dib
        {
            get
            {
                // DIB and Bitmap are separate formats, so a producer offering both must set each
                // one.
                return WFDataFormats.Dib;
            }
        }

        /// <summary>
        /// Specifies the Data Interchange Format (DIF) which is used to exchange data between
        /// applications.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents the Data Interchange Format (DIF).
        /// </returns>
        public static string Dif
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Dif;
            }
        }

        /// <summary>
        /// Specifies an enhanced metafile.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents an enhanced metafile.
        /// </returns>
        public static string EnhancedMetafile
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.EnhancedMetafile;
            }
        }

        /// <summary>
        /// Specifies a list of file names.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents a list of file names.
        /// </returns>
        public static string FileDrop
        {
            get
            {
                // Data stored under this format is a list of file names, so readers should expect
                // a collection of paths rather than a single string.
                return WFDataFormats.FileDrop;
            }
        }

        /// <summary>
        /// Specifies text in HTML format.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents text in HTML format.
        /// </returns>
        public static string Html
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Html;
            }
        }

        /// <summary>
        /// Specifies the culture of the clipboard data.
        /// </summary>
        /// <remarks>
        /// This should always be written on to the clipboard, allowing an accurate conversion between Unicode
        /// and non-Unicode characters.
        /// </remarks>
        /// <returns>
        /// The registered clipboard format that represents the culture of the clipboard data.
        /// </returns>
        public static string Locale
        {
            get
            {
                // Per the remarks above, writers should place this alongside text so readers can
                // convert between Unicode and non-Unicode text.
                return WFDataFormats.Locale;
            }
        }

        /// <summary>
        /// Specifies a metafile (which is structured storage based and not supported by the
        /// System.Drawing.Imaging.Metafile managed class).
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents a metafile.
        /// </returns>
        public static string MetafilePict
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.MetafilePict;
            }
        }

        /// <summary>
        /// Specifies text that consists of OEM (original equipment manufacturer) characters.
        /// </summary>
        /// <returns>
        /// The registered clipboard format that represents text that consists of OEM (original
        /// equipment manufacturer) characters.
        /// </returns>
        public static string OemText
        {
            get
            {
                // Distinct from Text and UnicodeText; each text encoding is its own format.
                return WFDataFormats.OemText;
            }
        }

        /// <summary>
        /// Specifies the standard Windows palette format.
        /// </summary>
        public static string Palette
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Palette;
            }
        }

        /// <summary>
        /// Specifies information about a pen stroke.
        /// </summary>
        public static string PenData
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.PenData;
            }
        }

        /// <summary>
        /// Specifies the Resource Interchange File Format (RIFF) audio format, which is a
        /// tagged file structure in which each data item is a tagged unit of data called
        /// a chunk.
        /// </summary>
        public static string Riff
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Riff;
            }
        }

        /// <summary>
        /// Specifies text in Rich Text Format (RTF).
        /// </summary>
        public static string Rtf
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Rtf;
            }
        }

        /// <summary>
        /// Specifies a format that encapsulates any type of Object Linking and Embedding
        /// (OLE) data.
        /// </summary>
        public static string Serializable
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Serializable;
            }
        }

        /// <summary>
        /// Specifies a string type.
        /// </summary>
        public static string StringFormat
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.StringFormat;
            }
        }

        /// <summary>
        /// Specifies a symbolic link.
        /// </summary>
        public static string SymbolicLink
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.SymbolicLink;
            }
        }

        /// <summary>
        /// Specifies the standard ANSI text format.
        /// </summary>
        public static string Text
        {
            get
            {
                // Forwarded unchanged from Windows Forms; this is the ANSI format, so use
                // UnicodeText for Unicode strings.
                return WFDataFormats.Text;
            }
        }

        /// <summary>
        /// Specifies a Tag Image File Format (TIFF) file.
        /// </summary>
        public static string Tiff
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.Tiff;
            }
        }

        /// <summary>
        /// Specifies the standard Unicode text format.
        /// </summary>
        public static string UnicodeText
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.UnicodeText;
            }
        }

        /// <summary>
        /// Specifies the standard wave format audio data.
        /// </summary>
        public static string WaveAudio
        {
            get
            {
                // Forwarded unchanged from Windows Forms.
                return WFDataFormats.WaveAudio;
            }
        }
    }
}
