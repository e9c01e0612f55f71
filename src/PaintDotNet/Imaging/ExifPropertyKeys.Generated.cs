/*
 * Catalogs Exif metadata tags as ready-made ExifPropertyKey values, grouped by the section each
 * tag lives in: Image, Photo, Interop and GpsInfo. Every property is an expression-bodied getter
 * that builds a new key on each read from three literals: a display name, an ExifSection value and
 * a numeric tag ID. Nothing is cached and no state is shared between reads. The nested classes
 * only supply keys; reading or writing tag values with them is left to code that consumes
 * ExifPropertyKey. A tag ID alone does not identify a key, because several IDs appear in more than
 * one section, so callers pick the nested class that matches the section they mean.
 */
namespace PaintDotNet.Imaging;

/// <summary>
/// Holds no members of its own; the four nested static classes split the keys by ExifSection. The
/// same property name can appear in more than one of them with a different section, and sometimes a
/// different ID. A bare name such as ExposureTime is therefore only unambiguous once qualified, as
/// in ExifPropertyKeys.Photo.ExposureTime.
/// </summary>
public static class ExifPropertyKeys
{
    /// <summary>
    /// Keys for the Image section: 210 entries in ascending tag ID order, from 0x000b (11) up to
    /// 0xc7a1 (51105). Besides the TIFF image-structure tags, this list also carries IDs that the
    /// Photo class defines for its own section, such as 0x829a and 0x9003. A key built here and one
    /// from Photo with the same ID differ only in their section.
    /// </summary>
    public static class Image
    {
        /// <summary>
        /// The string argument repeats the property name in every entry of this file, but the two
        /// are independent. Renaming the property leaves the string unchanged, so the key keeps the
        /// old text until the literal is edited as well.
        /// </summary>
        public static ExifPropertyKey ProcessingSoftware => new("ProcessingSoftware", ExifSection.Image, 0x000b);
        public static ExifPropertyKey NewSubfileType => new("NewSubfileType", ExifSection.Image, 0x00fe);
        public static ExifPropertyKey SubfileType => new("SubfileType", ExifSection.Image, 0x00ff);
        /// <summary>
        /// In the TIFF layout that Exif builds on, ImageWidth counts pixel columns and ImageLength,
        /// the next entry, counts rows. Their IDs 0x0100 and 0x0101 are 256 and 257 in decimal.
        /// </summary>
        public static ExifPropertyKey ImageWidth => new("ImageWidth", ExifSection.Image, 0x0100);
        public static ExifPropertyKey ImageLength => new("ImageLength", ExifSection.Image, 0x0101);
        public static ExifPropertyKey BitsPerSample => new("BitsPerSample", ExifSection.Image, 0x0102);
        public static ExifPropertyKey Compression => new("Compression", ExifSection.Image, 0x0103);
        public static ExifPropertyKey PhotometricInterpretation => new("PhotometricInterpretation", ExifSection.Image, 0x0106);
        public static ExifPropertyKey Thresholding => new("Thresholding", ExifSection.Image, 0x0107);
        public static ExifPropertyKey CellWidth => new("CellWidth", ExifSection.Image, 0x0108);
        public static ExifPropertyKey CellLength => new("CellLength", ExifSection.Image, 0x0109);
        public static ExifPropertyKey FillOrder => new("FillOrder", ExifSection.Image, 0x010a);
        public static ExifPropertyKey DocumentName => new("DocumentName", ExifSection.Image, 0x010d);
        public static ExifPropertyKey ImageDescription => new("ImageDescription", ExifSection.Image, 0x010e);
        public static ExifPropertyKey Make => new("Make", ExifSection.Image, 0x010f);
        public static ExifPropertyKey Model => new("Model", ExifSection.Image, 0x0110);
        /// <summary>
        /// StripOffsets and StripByteCounts (0x0117, 279) are parallel lists in the TIFF layout.
        /// Entry i of the first gives where strip i begins, and entry i of the second gives its
        /// length in bytes. The two keys are only meaningful as a pair, read together with
        /// RowsPerStrip between them.
        /// </summary>
        public static ExifPropertyKey StripOffsets => new("StripOffsets", ExifSection.Image, 0x0111);
        /// <summary>
        /// Orientation is tag 0x0112, or 274 decimal. In the Exif standard its value describes how
        /// stored rows and columns map to the displayed image, so the pixel data and this tag are
        /// interpreted together.
        /// </summary>
        public static ExifPropertyKey Orientation => new("Orientation", ExifSection.Image, 0x0112);
        public static ExifPropertyKey SamplesPerPixel => new("SamplesPerPixel", ExifSection.Image, 0x0115);
        public static ExifPropertyKey RowsPerStrip => new("RowsPerStrip", ExifSection.Image, 0x0116);
        public static ExifPropertyKey StripByteCounts => new("StripByteCounts", ExifSection.Image, 0x0117);
        /// <summary>
        /// XResolution (0x011a, 282) and YResolution (0x011b, 283) are read in the unit given by
        /// ResolutionUnit (0x0128, 296) further down. For example, 72 with unit 2 (inches) means 72
        /// pixels per inch, about 28.35 per centimetre.
        /// </summary>
        public static ExifPropertyKey XResolution => new("XResolution", ExifSection.Image, 0x011a);
        public static ExifPropertyKey YResolution => new("YResolution", ExifSection.Image, 0x011b);
        public static ExifPropertyKey PlanarConfiguration => new("PlanarConfiguration", ExifSection.Image, 0x011c);
        public static ExifPropertyKey GrayResponseUnit => new("GrayResponseUnit", ExifSection.Image, 0x0122);
        public static ExifPropertyKey GrayResponseCurve => new("GrayResponseCurve", ExifSection.Image, 0x0123);
        public static ExifPropertyKey T4Options => new("T4Options", ExifSection.Image, 0x0124);
        public static ExifPropertyKey T6Options => new("T6Options", ExifSection.Image, 0x0125);
        public static ExifPropertyKey ResolutionUnit => new("ResolutionUnit", ExifSection.Image, 0x0128);
        public static ExifPropertyKey PageNumber => new("PageNumber", ExifSection.Image, 0x0129);
        public static ExifPropertyKey TransferFunction => new("TransferFunction", ExifSection.Image, 0x012d);
        public static ExifPropertyKey Software => new("Software", ExifSection.Image, 0x0131);
        /// <summary>
        /// DateTime (0x0132, 306) sits in this section, while the Photo class holds
        /// DateTimeOriginal and DateTimeDigitized. Photo.SubSecTime carries the fractional seconds
        /// for this tag in the Exif standard.
        /// </summary>
        public static ExifPropertyKey DateTime => new("DateTime", ExifSection.Image, 0x0132);
        public static ExifPropertyKey Artist => new("Artist", ExifSection.Image, 0x013b);
        public static ExifPropertyKey HostComputer => new("HostComputer", ExifSection.Image, 0x013c);
        public static ExifPropertyKey Predictor => new("Predictor", ExifSection.Image, 0x013d);
        public static ExifPropertyKey WhitePoint => new("WhitePoint", ExifSection.Image, 0x013e);
        public static ExifPropertyKey PrimaryChromaticities => new("PrimaryChromaticities", ExifSection.Image, 0x013f);
        public static ExifPropertyKey ColorMap => new("ColorMap", ExifSection.Image, 0x0140);
        public static ExifPropertyKey HalftoneHints => new("HalftoneHints", ExifSection.Image, 0x0141);
        public static ExifPropertyKey TileWidth => new("TileWidth", ExifSection.Image, 0x0142);
        public static ExifPropertyKey TileLength => new("TileLength", ExifSection.Image, 0x0143);
        /// <summary>
        /// TileOffsets and TileByteCounts pair entry by entry in the same way as the strip tags
        /// above, with TileWidth and TileLength giving each tile's size.
        /// </summary>
        public static ExifPropertyKey TileOffsets => new("TileOffsets", ExifSection.Image, 0x0144);
        public static ExifPropertyKey TileByteCounts => new("TileByteCounts", ExifSection.Image, 0x0145);
        /// <summary>
        /// SubIFDs (0x014a, 330) is a pointer-style tag in the TIFF layout: its value holds offsets
        /// of further directories rather than picture data. A raw copy of that number stays correct
        /// only while the bytes it points at keep their position.
        /// </summary>
        public static ExifPropertyKey SubIFDs => new("SubIFDs", ExifSection.Image, 0x014a);
        public static ExifPropertyKey InkSet => new("InkSet", ExifSection.Image, 0x014c);
        public static ExifPropertyKey InkNames => new("InkNames", ExifSection.Image, 0x014d);
        public static ExifPropertyKey NumberOfInks => new("NumberOfInks", ExifSection.Image, 0x014e);
        public static ExifPropertyKey DotRange => new("DotRange", ExifSection.Image, 0x0150);
        public static ExifPropertyKey TargetPrinter => new("TargetPrinter", ExifSection.Image, 0x0151);
        public static ExifPropertyKey ExtraSamples => new("ExtraSamples", ExifSection.Image, 0x0152);
        public static ExifPropertyKey SampleFormat => new("SampleFormat", ExifSection.Image, 0x0153);
        public static ExifPropertyKey SMinSampleValue => new("SMinSampleValue", ExifSection.Image, 0x0154);
        public static ExifPropertyKey SMaxSampleValue => new("SMaxSampleValue", ExifSection.Image, 0x0155);
        public static ExifPropertyKey TransferRange => new("TransferRange", ExifSection.Image, 0x0156);
        public static ExifPropertyKey ClipPath => new("ClipPath", ExifSection.Image, 0x0157);
        public static ExifPropertyKey XClipPathUnits => new("XClipPathUnits", ExifSection.Image, 0x0158);
        public static ExifPropertyKey YClipPathUnits => new("YClipPathUnits", ExifSection.Image, 0x0159);
        public static ExifPropertyKey Indexed => new("Indexed", ExifSection.Image, 0x015a);
        public static ExifPropertyKey JPEGTables => new("JPEGTables", ExifSection.Image, 0x015b);
        public static ExifPropertyKey OPIProxy => new("OPIProxy", ExifSection.Image, 0x015f);
        public static ExifPropertyKey JPEGProc => new("JPEGProc", ExifSection.Image, 0x0200);
        /// <summary>
        /// JPEGInterchangeFormat (0x0201, 513) and JPEGInterchangeFormatLength (0x0202, 514)
        /// together locate an embedded JPEG stream: the first is a byte offset and the second a
        /// byte count. An offset of 1000 with length 500 covers bytes 1000 through 1499.
        /// </summary>
        public static ExifPropertyKey JPEGInterchangeFormat => new("JPEGInterchangeFormat", ExifSection.Image, 0x0201);
        public static ExifPropertyKey JPEGInterchangeFormatLength => new("JPEGInterchangeFormatLength", ExifSection.Image, 0x0202);
        public static ExifPropertyKey JPEGRestartInterval => new("JPEGRestartInterval", ExifSection.Image, 0x0203);
        public static ExifPropertyKey JPEGLosslessPredictors => new("JPEGLosslessPredictors", ExifSection.Image, 0x0205);
        public static ExifPropertyKey JPEGPointTransforms => new("JPEGPointTransforms", ExifSection.Image, 0x0206);
        public static ExifPropertyKey JPEGQTables => new("JPEGQTables", ExifSection.Image, 0x0207);
        public static ExifPropertyKey JPEGDCTables => new("JPEGDCTables", ExifSection.Image, 0x0208);
        public static ExifPropertyKey JPEGACTables => new("JPEGACTables", ExifSection.Image, 0x0209);
        public static ExifPropertyKey YCbCrCoefficients => new("YCbCrCoefficients", ExifSection.Image, 0x0211);
        public static ExifPropertyKey YCbCrSubSampling => new("YCbCrSubSampling", ExifSection.Image, 0x0212);
        public static ExifPropertyKey YCbCrPositioning => new("YCbCrPositioning", ExifSection.Image, 0x0213);
        public static ExifPropertyKey ReferenceBlackWhite => new("ReferenceBlackWhite", ExifSection.Image, 0x0214);
        public static ExifPropertyKey XMLPacket => new("XMLPacket", ExifSection.Image, 0x02bc);
        /// <summary>
        /// Rating (0x4746, 18246) and RatingPercent (0x4749, 18249) are two separate tags, so a
        /// value stored under one key is not visible through the other.
        /// </summary>
        public static ExifPropertyKey Rating => new("Rating", ExifSection.Image, 0x4746);
        public static ExifPropertyKey RatingPercent => new("RatingPercent", ExifSection.Image, 0x4749);
        public static ExifPropertyKey ImageID => new("ImageID", ExifSection.Image, 0x800d);
        public static ExifPropertyKey CFARepeatPatternDim => new("CFARepeatPatternDim", ExifSection.Image, 0x828d);
        public static ExifPropertyKey CFAPattern => new("CFAPattern", ExifSection.Image, 0x828e);
        public static ExifPropertyKey BatteryLevel => new("BatteryLevel", ExifSection.Image, 0x828f);
        public static ExifPropertyKey Copyright => new("Copyright", ExifSection.Image, 0x8298);
        /// <summary>
        /// From here through SensingMethod many names match Photo entries. ExposureTime is 0x829a
        /// (33434) in both classes, so Image.ExposureTime and Photo.ExposureTime differ only in
        /// their ExifSection argument. Other entries keep the name but change the ID, as
        /// FlashEnergy and SubjectLocation show further down.
        /// </summary>
        public static ExifPropertyKey ExposureTime => new("ExposureTime", ExifSection.Image, 0x829a);
        public static ExifPropertyKey FNumber => new("FNumber", ExifSection.Image, 0x829d);
        /// <summary>
        /// IPTCNAA (0x83bb, 33723) and ImageResources (0x8649) hold whole blocks of other metadata
        /// schemes rather than single values. The key only names the tag, and the layout of those
        /// bytes is up to the code that reads them.
        /// </summary>
        public static ExifPropertyKey IPTCNAA => new("IPTCNAA", ExifSection.Image, 0x83bb);
        public static ExifPropertyKey ImageResources => new("ImageResources", ExifSection.Image, 0x8649);
        /// <summary>
        /// ExifTag (0x8769, 34665) is the pointer that, in the Exif standard, gives the offset of
        /// the directory holding the Photo-section tags. Its own value is an offset, not picture
        /// metadata, and the Photo class holds keys for the tags stored there.
        /// </summary>
        public static ExifPropertyKey ExifTag => new("ExifTag", ExifSection.Image, 0x8769);
        /// <summary>
        /// InterColorProfile (0x8773, 34675) carries an embedded ICC colour profile as a byte
        /// block.
        /// </summary>
        public static ExifPropertyKey InterColorProfile => new("InterColorProfile", ExifSection.Image, 0x8773);
        public static ExifPropertyKey ExposureProgram => new("ExposureProgram", ExifSection.Image, 0x8822);
        public static ExifPropertyKey SpectralSensitivity => new("SpectralSensitivity", ExifSection.Image, 0x8824);
        /// <summary>
        /// GPSTag (0x8825, 34853) plays the same role for the GpsInfo section: its value is the
        /// offset of the directory whose tags the GpsInfo class names, with IDs starting again from
        /// 0.
        /// </summary>
        public static ExifPropertyKey GPSTag => new("GPSTag", ExifSection.Image, 0x8825);
        public static ExifPropertyKey ISOSpeedRatings => new("ISOSpeedRatings", ExifSection.Image, 0x8827);
        public static ExifPropertyKey OECF => new("OECF", ExifSection.Image, 0x8828);
        public static ExifPropertyKey Interlace => new("Interlace", ExifSection.Image, 0x8829);
        public static ExifPropertyKey TimeZoneOffset => new("TimeZoneOffset", ExifSection.Image, 0x882a);
        public static ExifPropertyKey SelfTimerMode => new("SelfTimerMode", ExifSection.Image, 0x882b);
        /// <summary>
        /// DateTimeOriginal uses 0x9003 (36867) both here and in Photo, so the two keys differ only
        /// in section.
        /// </summary>
        public static ExifPropertyKey DateTimeOriginal => new("DateTimeOriginal", ExifSection.Image, 0x9003);
        public static ExifPropertyKey CompressedBitsPerPixel => new("CompressedBitsPerPixel", ExifSection.Image, 0x9102);
        public static ExifPropertyKey ShutterSpeedValue => new("ShutterSpeedValue", ExifSection.Image, 0x9201);
        public static ExifPropertyKey ApertureValue => new("ApertureValue", ExifSection.Image, 0x9202);
        public static ExifPropertyKey BrightnessValue => new("BrightnessValue", ExifSection.Image, 0x9203);
        public static ExifPropertyKey ExposureBiasValue => new("ExposureBiasValue", ExifSection.Image, 0x9204);
        public static ExifPropertyKey MaxApertureValue => new("MaxApertureValue", ExifSection.Image, 0x9205);
        public static ExifPropertyKey SubjectDistance => new("SubjectDistance", ExifSection.Image, 0x9206);
        public static ExifPropertyKey MeteringMode => new("MeteringMode", ExifSection.Image, 0x9207);
        public static ExifPropertyKey LightSource => new("LightSource", ExifSection.Image, 0x9208);
        /// <summary>
        /// Flash keeps ID 0x9209 in both classes. FlashEnergy, two entries below, is 0x920b (37387)
        /// here but 0xA20B (41483) in Photo, so a lookup by name alone across sections would give
        /// two different IDs.
        /// </summary>
        public static ExifPropertyKey Flash => new("Flash", ExifSection.Image, 0x9209);
        public static ExifPropertyKey FocalLength => new("FocalLength", ExifSection.Image, 0x920a);
        public static ExifPropertyKey FlashEnergy => new("FlashEnergy", ExifSection.Image, 0x920b);
        public static ExifPropertyKey SpatialFrequencyResponse => new("SpatialFrequencyResponse", ExifSection.Image, 0x920c);
        public static ExifPropertyKey Noise => new("Noise", ExifSection.Image, 0x920d);
        public static ExifPropertyKey FocalPlaneXResolution => new("FocalPlaneXResolution", ExifSection.Image, 0x920e);
        public static ExifPropertyKey FocalPlaneYResolution => new("FocalPlaneYResolution", ExifSection.Image, 0x920f);
        public static ExifPropertyKey FocalPlaneResolutionUnit => new("FocalPlaneResolutionUnit", ExifSection.Image, 0x9210);
        public static ExifPropertyKey ImageNumber => new("ImageNumber", ExifSection.Image, 0x9211);
        public static ExifPropertyKey SecurityClassification => new("SecurityClassification", ExifSection.Image, 0x9212);
        public static ExifPropertyKey ImageHistory => new("ImageHistory", ExifSection.Image, 0x9213);
        /// <summary>
        /// SubjectLocation is 0x9214 (37396) in this class. In Photo, ID 0x9214 belongs to
        /// SubjectArea and SubjectLocation moves to 0xA214 (41492). The same number names different
        /// tags depending on section, which is why every key carries its ExifSection.
        /// </summary>
        public static ExifPropertyKey SubjectLocation => new("SubjectLocation", ExifSection.Image, 0x9214);
        public static ExifPropertyKey ExposureIndex => new("ExposureIndex", ExifSection.Image, 0x9215);
        public static ExifPropertyKey TIFFEPStandardID => new("TIFFEPStandardID", ExifSection.Image, 0x9216);
        public static ExifPropertyKey SensingMethod => new("SensingMethod", ExifSection.Image, 0x9217);
        /// <summary>
        /// The XP entries occupy the consecutive IDs 0x9c9b through 0x9c9f (40091 to 40095), one
        /// per field: title, comment, author, keywords and subject.
        /// </summary>
        public static ExifPropertyKey XPTitle => new("XPTitle", ExifSection.Image, 0x9c9b);
        public static ExifPropertyKey XPComment => new("XPComment", ExifSection.Image, 0x9c9c);
        public static ExifPropertyKey XPAuthor => new("XPAuthor", ExifSection.Image, 0x9c9d);
        public static ExifPropertyKey XPKeywords => new("XPKeywords", ExifSection.Image, 0x9c9e);
        public static ExifPropertyKey XPSubject => new("XPSubject", ExifSection.Image, 0x9c9f);
        public static ExifPropertyKey PrintImageMatching => new("PrintImageMatching", ExifSection.Image, 0xc4a5);
        /// <summary>
        /// From DNGVersion (0xc612, 50706) to the end of this class the entries are DNG-family
        /// raw-camera tags. They come in runs of consecutive IDs with jumps between runs; this
        /// first run covers 36 IDs, 0xc612 through 0xc635.
        /// </summary>
        public static ExifPropertyKey DNGVersion => new("DNGVersion", ExifSection.Image, 0xc612);
        public static ExifPropertyKey DNGBackwardVersion => new("DNGBackwardVersion", ExifSection.Image, 0xc613);
        public static ExifPropertyKey UniqueCameraModel => new("UniqueCameraModel", ExifSection.Image, 0xc614);
        public static ExifPropertyKey LocalizedCameraModel => new("LocalizedCameraModel", ExifSection.Image, 0xc615);
        public static ExifPropertyKey CFAPlaneColor => new("CFAPlaneColor", ExifSection.Image, 0xc616);
        public static ExifPropertyKey CFALayout => new("CFALayout", ExifSection.Image, 0xc617);
        public static ExifPropertyKey LinearizationTable => new("LinearizationTable", ExifSection.Image, 0xc618);
        public static ExifPropertyKey BlackLevelRepeatDim => new("BlackLevelRepeatDim", ExifSection.Image, 0xc619);
        public static ExifPropertyKey BlackLevel => new("BlackLevel", ExifSection.Image, 0xc61a);
        public static ExifPropertyKey BlackLevelDeltaH => new("BlackLevelDeltaH", ExifSection.Image, 0xc61b);
        public static ExifPropertyKey BlackLevelDeltaV => new("BlackLevelDeltaV", ExifSection.Image, 0xc61c);
        public static ExifPropertyKey WhiteLevel => new("WhiteLevel", ExifSection.Image, 0xc61d);
        public static ExifPropertyKey DefaultScale => new("DefaultScale", ExifSection.Image, 0xc61e);
        public static ExifPropertyKey DefaultCropOrigin => new("DefaultCropOrigin", ExifSection.Image, 0xc61f);
        public static ExifPropertyKey DefaultCropSize => new("DefaultCropSize", ExifSection.Image, 0xc620);
        /// <summary>
        /// ColorMatrix, CameraCalibration and ReductionMatrix, and later CalibrationIlluminant and
        /// ForwardMatrix, come in numbered pairs. In DNG, the trailing 1 or 2 ties each matrix to
        /// the CalibrationIlluminant with the same number.
        /// </summary>
        public static ExifPropertyKey ColorMatrix1 => new("ColorMatrix1", ExifSection.Image, 0xc621);
        public static ExifPropertyKey ColorMatrix2 => new("ColorMatrix2", ExifSection.Image, 0xc622);
        public static ExifPropertyKey CameraCalibration1 => new("CameraCalibration1", ExifSection.Image, 0xc623);
        public static ExifPropertyKey CameraCalibration2 => new("CameraCalibration2", ExifSection.Image, 0xc624);
        public static ExifPropertyKey ReductionMatrix1 => new("ReductionMatrix1", ExifSection.Image, 0xc625);
        public static ExifPropertyKey ReductionMatrix2 => new("ReductionMatrix2", ExifSection.Image, 0xc626);
        public static ExifPropertyKey AnalogBalance => new("AnalogBalance", ExifSection.Image, 0xc627);
        public static ExifPropertyKey AsShotNeutral => new("AsShotNeutral", ExifSection.Image, 0xc628);
        public static ExifPropertyKey AsShotWhiteXY => new("AsShotWhiteXY", ExifSection.Image, 0xc629);
        public static ExifPropertyKey BaselineExposure => new("BaselineExposure", ExifSection.Image, 0xc62a);
        public static ExifPropertyKey BaselineNoise => new("BaselineNoise", ExifSection.Image, 0xc62b);
        public static ExifPropertyKey BaselineSharpness => new("BaselineSharpness", ExifSection.Image, 0xc62c);
        public static ExifPropertyKey BayerGreenSplit => new("BayerGreenSplit", ExifSection.Image, 0xc62d);
        public static ExifPropertyKey LinearResponseLimit => new("LinearResponseLimit", ExifSection.Image, 0xc62e);
        public static ExifPropertyKey CameraSerialNumber => new("CameraSerialNumber", ExifSection.Image, 0xc62f);
        public static ExifPropertyKey LensInfo => new("LensInfo", ExifSection.Image, 0xc630);
        public static ExifPropertyKey ChromaBlurRadius => new("ChromaBlurRadius", ExifSection.Image, 0xc631);
        public static ExifPropertyKey AntiAliasStrength => new("AntiAliasStrength", ExifSection.Image, 0xc632);
        public static ExifPropertyKey ShadowScale => new("ShadowScale", ExifSection.Image, 0xc633);
        public static ExifPropertyKey DNGPrivateData => new("DNGPrivateData", ExifSection.Image, 0xc634);
        public static ExifPropertyKey MakerNoteSafety => new("MakerNoteSafety", ExifSection.Image, 0xc635);
        /// <summary>
        /// CalibrationIlluminant1 (0xc65a) and CalibrationIlluminant2 (0xc65b) are the illuminants
        /// that the numbered matrix pairs above and ForwardMatrix1 and 2 below refer to.
        /// </summary>
        public static ExifPropertyKey CalibrationIlluminant1 => new("CalibrationIlluminant1", ExifSection.Image, 0xc65a);
        public static ExifPropertyKey CalibrationIlluminant2 => new("CalibrationIlluminant2", ExifSection.Image, 0xc65b);
        public static ExifPropertyKey BestQualityScale => new("BestQualityScale", ExifSection.Image, 0xc65c);
        public static ExifPropertyKey RawDataUniqueID => new("RawDataUniqueID", ExifSection.Image, 0xc65d);
        public static ExifPropertyKey OriginalRawFileName => new("OriginalRawFileName", ExifSection.Image, 0xc68b);
        public static ExifPropertyKey OriginalRawFileData => new("OriginalRawFileData", ExifSection.Image, 0xc68c);
        public static ExifPropertyKey ActiveArea => new("ActiveArea", ExifSection.Image, 0xc68d);
        public static ExifPropertyKey MaskedAreas => new("MaskedAreas", ExifSection.Image, 0xc68e);
        public static ExifPropertyKey AsShotICCProfile => new("AsShotICCProfile", ExifSection.Image, 0xc68f);
        public static ExifPropertyKey AsShotPreProfileMatrix => new("AsShotPreProfileMatrix", ExifSection.Image, 0xc690);
        public static ExifPropertyKey CurrentICCProfile => new("CurrentICCProfile", ExifSection.Image, 0xc691);
        public static ExifPropertyKey CurrentPreProfileMatrix => new("CurrentPreProfileMatrix", ExifSection.Image, 0xc692);
        public static ExifPropertyKey ColorimetricReference => new("ColorimetricReference", ExifSection.Image, 0xc6bf);
        public static ExifPropertyKey CameraCalibrationSignature => new("CameraCalibrationSignature", ExifSection.Image, 0xc6f3);
        public static ExifPropertyKey ProfileCalibrationSignature => new("ProfileCalibrationSignature", ExifSection.Image, 0xc6f4);
        public static ExifPropertyKey AsShotProfileName => new("AsShotProfileName", ExifSection.Image, 0xc6f6);
        public static ExifPropertyKey NoiseReductionApplied => new("NoiseReductionApplied", ExifSection.Image, 0xc6f7);
        public static ExifPropertyKey ProfileName => new("ProfileName", ExifSection.Image, 0xc6f8);
        /// <summary>
        /// ProfileHueSatMapDims gives the table dimensions for the two data tags that follow, so
        /// the size of each data table follows from the product of those dimensions. Dimensions 90,
        /// 30 and 1 give 2700 table entries.
        /// </summary>
        public static ExifPropertyKey ProfileHueSatMapDims => new("ProfileHueSatMapDims", ExifSection.Image, 0xc6f9);
        public static ExifPropertyKey ProfileHueSatMapData1 => new("ProfileHueSatMapData1", ExifSection.Image, 0xc6fa);
        public static ExifPropertyKey ProfileHueSatMapData2 => new("ProfileHueSatMapData2", ExifSection.Image, 0xc6fb);
        public static ExifPropertyKey ProfileToneCurve => new("ProfileToneCurve", ExifSection.Image, 0xc6fc);
        public static ExifPropertyKey ProfileEmbedPolicy => new("ProfileEmbedPolicy", ExifSection.Image, 0xc6fd);
        public static ExifPropertyKey ProfileCopyright => new("ProfileCopyright", ExifSection.Image, 0xc6fe);
        public static ExifPropertyKey ForwardMatrix1 => new("ForwardMatrix1", ExifSection.Image, 0xc714);
        public static ExifPropertyKey ForwardMatrix2 => new("ForwardMatrix2", ExifSection.Image, 0xc715);
        public static ExifPropertyKey PreviewApplicationName => new("PreviewApplicationName", ExifSection.Image, 0xc716);
        public static ExifPropertyKey PreviewApplicationVersion => new("PreviewApplicationVersion", ExifSection.Image, 0xc717);
        public static ExifPropertyKey PreviewSettingsName => new("PreviewSettingsName", ExifSection.Image, 0xc718);
        public static ExifPropertyKey PreviewSettingsDigest => new("PreviewSettingsDigest", ExifSection.Image, 0xc719);
        public static ExifPropertyKey PreviewColorSpace => new("PreviewColorSpace", ExifSection.Image, 0xc71a);
        public static ExifPropertyKey PreviewDateTime => new("PreviewDateTime", ExifSection.Image, 0xc71b);
        public static ExifPropertyKey RawImageDigest => new("RawImageDigest", ExifSection.Image, 0xc71c);
        public static ExifPropertyKey OriginalRawFileDigest => new("OriginalRawFileDigest", ExifSection.Image, 0xc71d);
        public static ExifPropertyKey SubTileBlockSize => new("SubTileBlockSize", ExifSection.Image, 0xc71e);
        public static ExifPropertyKey RowInterleaveFactor => new("RowInterleaveFactor", ExifSection.Image, 0xc71f);
        /// <summary>
        /// ProfileLookTableDims relates to ProfileLookTableData the same way the hue and saturation
        /// map dimensions relate to their data tags above.
        /// </summary>
        public static ExifPropertyKey ProfileLookTableDims => new("ProfileLookTableDims", ExifSection.Image, 0xc725);
        public static ExifPropertyKey ProfileLookTableData => new("ProfileLookTableData", ExifSection.Image, 0xc726);
        /// <summary>
        /// OpcodeList1, 2 and 3 are three distinct tags whose IDs are not consecutive: 0xc740,
        /// 0xc741, then 0xc74e. The digit in a name cannot be turned into its ID by adding an
        /// offset.
        /// </summary>
        public static ExifPropertyKey OpcodeList1 => new("OpcodeList1", ExifSection.Image, 0xc740);
        public static ExifPropertyKey OpcodeList2 => new("OpcodeList2", ExifSection.Image, 0xc741);
        public static ExifPropertyKey OpcodeList3 => new("OpcodeList3", ExifSection.Image, 0xc74e);
        public static ExifPropertyKey NoiseProfile => new("NoiseProfile", ExifSection.Image, 0xc761);
        public static ExifPropertyKey TimeCodes => new("TimeCodes", ExifSection.Image, 0xc763);
        public static ExifPropertyKey FrameRate => new("FrameRate", ExifSection.Image, 0xc764);
        public static ExifPropertyKey TStop => new("TStop", ExifSection.Image, 0xc772);
        public static ExifPropertyKey ReelName => new("ReelName", ExifSection.Image, 0xc789);
        /// <summary>
        /// CameraLabel (0xc7a1, 51105) is the highest ID in the file. Every ID here fits in 16
        /// bits, at most 0xFFFF (65535), the width of a tag field in a TIFF directory entry.
        /// </summary>
        public static ExifPropertyKey CameraLabel => new("CameraLabel", ExifSection.Image, 0xc7a1);
    }
    /// <summary>
    /// Keys for the Photo section: 70 entries in ascending ID order from 0x829A. In the Exif
    /// standard this is the directory reached through Image.ExifTag. Hex digits here are written in
    /// upper case while the other classes use lower case, which has no effect on the values.
    /// </summary>
    public static class Photo
    {
        public static ExifPropertyKey ExposureTime => new("ExposureTime", ExifSection.Photo, 0x829A);
        public static ExifPropertyKey FNumber => new("FNumber", ExifSection.Photo, 0x829D);
        public static ExifPropertyKey ExposureProgram => new("ExposureProgram", ExifSection.Photo, 0x8822);
        public static ExifPropertyKey SpectralSensitivity => new("SpectralSensitivity", ExifSection.Photo, 0x8824);
        /// <summary>
        /// SensitivityType (0x8830) starts a run of six consecutive IDs, 0x8830 to 0x8835. In the
        /// Exif standard its value says which of the following sensitivity tags carry meaning.
        /// </summary>
        public static ExifPropertyKey ISOSpeedRatings => new("ISOSpeedRatings", ExifSection.Photo, 0x8827);
        public static ExifPropertyKey OECF => new("OECF", ExifSection.Photo, 0x8828);
        public static ExifPropertyKey SensitivityType => new("SensitivityType", ExifSection.Photo, 0x8830);
        public static ExifPropertyKey StandardOutputSensitivity => new("StandardOutputSensitivity", ExifSection.Photo, 0x8831);
        public static ExifPropertyKey RecommendedExposureIndex => new("RecommendedExposureIndex", ExifSection.Photo, 0x8832);
        public static ExifPropertyKey ISOSpeed => new("ISOSpeed", ExifSection.Photo, 0x8833);
        public static ExifPropertyKey ISOSpeedLatitudeyyy => new("ISOSpeedLatitudeyyy", ExifSection.Photo, 0x8834);
        public static ExifPropertyKey ISOSpeedLatitudezzz => new("ISOSpeedLatitudezzz", ExifSection.Photo, 0x8835);
        public static ExifPropertyKey ExifVersion => new("ExifVersion", ExifSection.Photo, 0x9000);
        public static ExifPropertyKey DateTimeOriginal => new("DateTimeOriginal", ExifSection.Photo, 0x9003);
        public static ExifPropertyKey DateTimeDigitized => new("DateTimeDigitized", ExifSection.Photo, 0x9004);
        public static ExifPropertyKey ComponentsConfiguration => new("ComponentsConfiguration", ExifSection.Photo, 0x9101);
        public static ExifPropertyKey CompressedBitsPerPixel => new("CompressedBitsPerPixel", ExifSection.Photo, 0x9102);
        public static ExifPropertyKey ShutterSpeedValue => new("ShutterSpeedValue", ExifSection.Photo, 0x9201);
        public static ExifPropertyKey ApertureValue => new("ApertureValue", ExifSection.Photo, 0x9202);
        public static ExifPropertyKey BrightnessValue => new("BrightnessValue", ExifSection.Photo, 0x9203);
        public static ExifPropertyKey ExposureBiasValue => new("ExposureBiasValue", ExifSection.Photo, 0x9204);
        public static ExifPropertyKey MaxApertureValue => new("MaxApertureValue", ExifSection.Photo, 0x9205);
        public static ExifPropertyKey SubjectDistance => new("SubjectDistance", ExifSection.Photo, 0x9206);
        public static ExifPropertyKey MeteringMode => new("MeteringMode", ExifSection.Photo, 0x9207);
        public static ExifPropertyKey LightSource => new("LightSource", ExifSection.Photo, 0x9208);
        public static ExifPropertyKey Flash => new("Flash", ExifSection.Photo, 0x9209);
        public static ExifPropertyKey FocalLength => new("FocalLength", ExifSection.Photo, 0x920A);
        /// <summary>
        /// SubjectArea takes ID 0x9214, the same number Image.SubjectLocation uses in the Image
        /// section. In this class SubjectLocation is 0xA214, further down.
        /// </summary>
        public static ExifPropertyKey SubjectArea => new("SubjectArea", ExifSection.Photo, 0x9214);
        /// <summary>
        /// MakerNote (0x927C, 37500) holds a byte block whose layout is defined by the camera
        /// maker, not by Exif. The key only names where that block is stored.
        /// </summary>
        public static ExifPropertyKey MakerNote => new("MakerNote", ExifSection.Photo, 0x927C);
        /// <summary>
        /// UserComment (0x9286, 37510) in the Exif standard begins with an 8-byte character-code
        /// prefix, and the text follows it.
        /// </summary>
        public static ExifPropertyKey UserComment => new("UserComment", ExifSection.Photo, 0x9286);
        /// <summary>
        /// SubSecTime (0x9290), SubSecTimeOriginal (0x9291) and SubSecTimeDigitized (0x9292) carry
        /// fractional seconds for Image.DateTime, DateTimeOriginal and DateTimeDigitized
        /// respectively. A full timestamp with fractions needs both keys of a pair.
        /// </summary>
        public static ExifPropertyKey SubSecTime => new("SubSecTime", ExifSection.Photo, 0x9290);
        public static ExifPropertyKey SubSecTimeOriginal => new("SubSecTimeOriginal", ExifSection.Photo, 0x9291);
        public static ExifPropertyKey SubSecTimeDigitized => new("SubSecTimeDigitized", ExifSection.Photo, 0x9292);
        public static ExifPropertyKey FlashpixVersion => new("FlashpixVersion", ExifSection.Photo, 0xA000);
        public static ExifPropertyKey ColorSpace => new("ColorSpace", ExifSection.Photo, 0xA001);
        /// <summary>
        /// PixelXDimension (0xA002, 40962) and PixelYDimension (0xA003, 40963) are distinct keys
        /// from Image.ImageWidth and Image.ImageLength (0x0100 and 0x0101), so a value stored under
        /// one pair does not change the other.
        /// </summary>
        public static ExifPropertyKey PixelXDimension => new("PixelXDimension", ExifSection.Photo, 0xA002);
        public static ExifPropertyKey PixelYDimension => new("PixelYDimension", ExifSection.Photo, 0xA003);
        public static ExifPropertyKey RelatedSoundFile => new("RelatedSoundFile", ExifSection.Photo, 0xA004);
        /// <summary>
        /// InteroperabilityTag (0xA005, 40965) is the pointer from this section to the Interop
        /// section, the role ExifTag and GPSTag play in the Image class.
        /// </summary>
        public static ExifPropertyKey InteroperabilityTag => new("InteroperabilityTag", ExifSection.Photo, 0xA005);
        /// <summary>
        /// From here through SensingMethod, entries repeat Image names with the leading 9 of the ID
        /// replaced by A. FlashEnergy goes from 0x920b to 0xA20B, and FocalPlaneXResolution from
        /// 0x920e to 0xA20E.
        /// </summary>
        public static ExifPropertyKey FlashEnergy => new("FlashEnergy", ExifSection.Photo, 0xA20B);
        public static ExifPropertyKey SpatialFrequencyResponse => new("SpatialFrequencyResponse", ExifSection.Photo, 0xA20C);
        /// <summary>
        /// FocalPlaneXResolution and FocalPlaneYResolution are read in the unit given by
        /// FocalPlaneResolutionUnit (0xA210), the same way image resolution depends on
        /// Image.ResolutionUnit.
        /// </summary>
        public static ExifPropertyKey FocalPlaneXResolution => new("FocalPlaneXResolution", ExifSection.Photo, 0xA20E);
        public static ExifPropertyKey FocalPlaneYResolution => new("FocalPlaneYResolution", ExifSection.Photo, 0xA20F);
        public static ExifPropertyKey FocalPlaneResolutionUnit => new("FocalPlaneResolutionUnit", ExifSection.Photo, 0xA210);
        public static ExifPropertyKey SubjectLocation => new("SubjectLocation", ExifSection.Photo, 0xA214);
        public static ExifPropertyKey ExposureIndex => new("ExposureIndex", ExifSection.Photo, 0xA215);
        public static ExifPropertyKey SensingMethod => new("SensingMethod", ExifSection.Photo, 0xA217);
        public static ExifPropertyKey FileSource => new("FileSource", ExifSection.Photo, 0xA300);
        public static ExifPropertyKey SceneType => new("SceneType", ExifSection.Photo, 0xA301);
        /// <summary>
        /// CFAPattern is 0xA302 (41730) here and 0x828e (33422) in Image: same name, different ID
        /// and different section.
        /// </summary>
        public static ExifPropertyKey CFAPattern => new("CFAPattern", ExifSection.Photo, 0xA302);
        public static ExifPropertyKey CustomRendered => new("CustomRendered", ExifSection.Photo, 0xA401);
        public static ExifPropertyKey ExposureMode => new("ExposureMode", ExifSection.Photo, 0xA402);
        public static ExifPropertyKey WhiteBalance => new("WhiteBalance", ExifSection.Photo, 0xA403);
        public static ExifPropertyKey DigitalZoomRatio => new("DigitalZoomRatio", ExifSection.Photo, 0xA404);
        /// <summary>
        /// FocalLengthIn35mmFilm is a separate tag from FocalLength (0x920A). With FocalLength 50
        /// and this value 75, the ratio between them is 1.5.
        /// </summary>
        public static ExifPropertyKey FocalLengthIn35mmFilm => new("FocalLengthIn35mmFilm", ExifSection.Photo, 0xA405);
        public static ExifPropertyKey SceneCaptureType => new("SceneCaptureType", ExifSection.Photo, 0xA406);
        public static ExifPropertyKey GainControl => new("GainControl", ExifSection.Photo, 0xA407);
        public static ExifPropertyKey Contrast => new("Contrast", ExifSection.Photo, 0xA408);
        public static ExifPropertyKey Saturation => new("Saturation", ExifSection.Photo, 0xA409);
        public static ExifPropertyKey Sharpness => new("Sharpness", ExifSection.Photo, 0xA40A);
        public static ExifPropertyKey DeviceSettingDescription => new("DeviceSettingDescription", ExifSection.Photo, 0xA40B);
        public static ExifPropertyKey SubjectDistanceRange => new("SubjectDistanceRange", ExifSection.Photo, 0xA40C);
        public static ExifPropertyKey ImageUniqueID => new("ImageUniqueID", ExifSection.Photo, 0xA420);
        /// <summary>
        /// CameraOwnerName through LensSerialNumber form a run of six consecutive IDs, 0xA430 to
        /// 0xA435.
        /// </summary>
        public static ExifPropertyKey CameraOwnerName => new("CameraOwnerName", ExifSection.Photo, 0xA430);
        public static ExifPropertyKey BodySerialNumber => new("BodySerialNumber", ExifSection.Photo, 0xA431);
        public static ExifPropertyKey LensSpecification => new("LensSpecification", ExifSection.Photo, 0xA432);
        public static ExifPropertyKey LensMake => new("LensMake", ExifSection.Photo, 0xA433);
        public static ExifPropertyKey LensModel => new("LensModel", ExifSection.Photo, 0xA434);
        public static ExifPropertyKey LensSerialNumber => new("LensSerialNumber", ExifSection.Photo, 0xA435);
        /// <summary>
        /// Gamma (0xA500, 42240) is the highest ID in the Photo class.
        /// </summary>
        public static ExifPropertyKey Gamma => new("Gamma", ExifSection.Photo, 0xA500);
    }
    /// <summary>
    /// Keys for the Interop section, reached through Photo.InteroperabilityTag: five entries in two
    /// runs, 0x1 to 0x2 and 0x1000 to 0x1002. IDs 0x1 and 0x2 also occur in GpsInfo, so only the
    /// section tells InteroperabilityIndex apart from GPSLatitudeRef.
    /// </summary>
    public static class Interop
    {
        public static ExifPropertyKey InteroperabilityIndex => new("InteroperabilityIndex", ExifSection.Interop, 0x1);
        public static ExifPropertyKey InteroperabilityVersion => new("InteroperabilityVersion", ExifSection.Interop, 0x2);
        /// <summary>
        /// RelatedImageFileFormat, RelatedImageWidth and RelatedImageLength describe a related
        /// image file. They are separate keys from Image.ImageWidth and Image.ImageLength.
        /// </summary>
        public static ExifPropertyKey RelatedImageFileFormat => new("RelatedImageFileFormat", ExifSection.Interop, 0x1000);
        public static ExifPropertyKey RelatedImageWidth => new("RelatedImageWidth", ExifSection.Interop, 0x1001);
        public static ExifPropertyKey RelatedImageLength => new("RelatedImageLength", ExifSection.Interop, 0x1002);
    }
    /// <summary>
    /// Keys for the GpsInfo section, reached through Image.GPSTag: 31 entries with contiguous IDs
    /// 0x0 through 0x1e (0 to 30). The ID of each entry equals its position in this list.
    /// </summary>
    public static class GpsInfo
    {
        /// <summary>
        /// GPSVersionID uses ID 0, a real tag number in this section, so a zero ID does not mark an
        /// absent or default key here.
        /// </summary>
        public static ExifPropertyKey GPSVersionID => new("GPSVersionID", ExifSection.GpsInfo, 0x0);
        /// <summary>
        /// Each Ref tag pairs with the value tag after it. GPSLatitudeRef holds N or S, and
        /// GPSLatitude holds unsigned degrees, minutes and seconds, so the sign of a decimal
        /// latitude comes only from the Ref: 10, 30 and 0 with S give -10.5. Longitude works the
        /// same way with E or W.
        /// </summary>
        public static ExifPropertyKey GPSLatitudeRef => new("GPSLatitudeRef", ExifSection.GpsInfo, 0x1);
        public static ExifPropertyKey GPSLatitude => new("GPSLatitude", ExifSection.GpsInfo, 0x2);
        public static ExifPropertyKey GPSLongitudeRef => new("GPSLongitudeRef", ExifSection.GpsInfo, 0x3);
        public static ExifPropertyKey GPSLongitude => new("GPSLongitude", ExifSection.GpsInfo, 0x4);
        /// <summary>
        /// GPSAltitudeRef 0 means above sea level and 1 below, and GPSAltitude is an unsigned
        /// distance in metres. Altitude 12.5 with ref 1 means 12.5 m below sea level.
        /// </summary>
        public static ExifPropertyKey GPSAltitudeRef => new("GPSAltitudeRef", ExifSection.GpsInfo, 0x5);
        public static ExifPropertyKey GPSAltitude => new("GPSAltitude", ExifSection.GpsInfo, 0x6);
        /// <summary>
        /// GPSTimeStamp holds hours, minutes and seconds in UTC, while the date lives separately in
        /// GPSDateStamp (0x1d), so a full GPS timestamp needs both keys.
        /// </summary>
        public static ExifPropertyKey GPSTimeStamp => new("GPSTimeStamp", ExifSection.GpsInfo, 0x7);
        public static ExifPropertyKey GPSSatellites => new("GPSSatellites", ExifSection.GpsInfo, 0x8);
        public static ExifPropertyKey GPSStatus => new("GPSStatus", ExifSection.GpsInfo, 0x9);
        public static ExifPropertyKey GPSMeasureMode => new("GPSMeasureMode", ExifSection.GpsInfo, 0xa);
        public static ExifPropertyKey GPSDOP => new("GPSDOP", ExifSection.GpsInfo, 0xb);
        /// <summary>
        /// Speed, track and image direction follow the same Ref-then-value pattern: each Ref tag
        /// gives the unit or reference for the value tag that follows it.
        /// </summary>
        public static ExifPropertyKey GPSSpeedRef => new("GPSSpeedRef", ExifSection.GpsInfo, 0xc);
        public static ExifPropertyKey GPSSpeed => new("GPSSpeed", ExifSection.GpsInfo, 0xd);
        public static ExifPropertyKey GPSTrackRef => new("GPSTrackRef", ExifSection.GpsInfo, 0xe);
        public static ExifPropertyKey GPSTrack => new("GPSTrack", ExifSection.GpsInfo, 0xf);
        public static ExifPropertyKey GPSImgDirectionRef => new("GPSImgDirectionRef", ExifSection.GpsInfo, 0x10);
        public static ExifPropertyKey GPSImgDirection => new("GPSImgDirection", ExifSection.GpsInfo, 0x11);
        public static ExifPropertyKey GPSMapDatum => new("GPSMapDatum", ExifSection.GpsInfo, 0x12);
        /// <summary>
        /// The destination latitude and longitude entries pair exactly like GPSLatitudeRef and
        /// GPSLatitude above, with N, S, E or W in the Ref tag.
        /// </summary>
        public static ExifPropertyKey GPSDestLatitudeRef => new("GPSDestLatitudeRef", ExifSection.GpsInfo, 0x13);
        public static ExifPropertyKey GPSDestLatitude => new("GPSDestLatitude", ExifSection.GpsInfo, 0x14);
        public static ExifPropertyKey GPSDestLongitudeRef => new("GPSDestLongitudeRef", ExifSection.GpsInfo, 0x15);
        public static ExifPropertyKey GPSDestLongitude => new("GPSDestLongitude", ExifSection.GpsInfo, 0x16);
        /// <summary>
        /// GPSDestBearingRef and GPSDestDistanceRef give the reference and unit for the bearing and
        /// distance tags that follow each of them.
        /// </summary>
        public static ExifPropertyKey GPSDestBearingRef => new("GPSDestBearingRef", ExifSection.GpsInfo, 0x17);
        public static ExifPropertyKey GPSDestBearing => new("GPSDestBearing", ExifSection.GpsInfo, 0x18);
        public static ExifPropertyKey GPSDestDistanceRef => new("GPSDestDistanceRef", ExifSection.GpsInfo, 0x19);
        public static ExifPropertyKey GPSDestDistance => new("GPSDestDistance", ExifSection.GpsInfo, 0x1a);
        /// <summary>
        /// GPSProcessingMethod and GPSAreaInformation, like Photo.UserComment, begin with an 8-byte
        /// character-code prefix in the Exif standard before their text.
        /// </summary>
        public static ExifPropertyKey GPSProcessingMethod => new("GPSProcessingMethod", ExifSection.GpsInfo, 0x1b);
        public static ExifPropertyKey GPSAreaInformation => new("GPSAreaInformation", ExifSection.GpsInfo, 0x1c);
        public static ExifPropertyKey GPSDateStamp => new("GPSDateStamp", ExifSection.GpsInfo, 0x1d);
        /// <summary>
        /// GPSDifferential (0x1e, 30) is the last entry and closes the contiguous run of GpsInfo
        /// IDs.
        /// </summary>
        public static ExifPropertyKey GPSDifferential => new("GPSDifferential", ExifSection.GpsInfo, 0x1e);
    }
}
