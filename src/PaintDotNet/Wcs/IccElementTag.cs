/*
 * Lists ICC profile tag signatures as uint enum members, followed by older alias names that share
 * their values. In numbered families such as AToB0Tag to AToB2Tag or BToD0Tag to BToD3Tag, each
 * member is one higher than the last, so 1093812784 is AToB0Tag and 1093812785 is AToB1Tag.
 * Several IccTags constants repeat these values as plain uints.
 */
namespace PaintDotNet.Wcs
{
    /// <summary>
    /// Backed by uint, so converting to or from an IccTags constant needs only a cast; for example,
    /// (IccElementTag)IccTags.rTRC is redTRCTag.
    /// </summary>
    internal enum IccElementTag : uint
    {
        AToB0Tag = 1093812784U,
        AToB1Tag = 1093812785U,
        AToB2Tag = 1093812786U,
        /// <summary>
        /// XYZType
        /// </summary>
        blueColorantTag = 1649957210U,
        blueTRCTag = 1649693251U,
        BToA0Tag = 1110589744U,
        BToA1Tag = 1110589745U,
        BToA2Tag = 1110589746U,
        BToD0Tag = 1110590512U,
        BToD1Tag = 1110590513U,
        BToD2Tag = 1110590514U,
        BToD3Tag = 1110590515U,
        /// <summary>
        /// dateTimeType
        /// </summary>
        calibrationDateTimeTag = 1667329140U,
        charTargetTag = 1952543335U,
        chromaticAdaptationTag = 1667785060U,
        chromaticityTag = 1667789421U,
        /// <summary>
        /// cicpType
        /// </summary>
        cicpTag = 1667851120U,
        colorantOrderTag = 1668051567U,
        colorantTableTag = 1668051572U,
        colorantTableOutTag = 1668050804U,
        colorimetricIntentImageStateTag = 1667852659U,
        copyrightTag = 1668313716U,
        DToB0Tag = 1144144432U,
        DToB1Tag = 1144144433U,
        DToB2Tag = 1144144434U,
        DToB3Tag = 1144144435U,
        deviceMfgDescTag = 1684893284U,
        deviceModelDescTag = 1684890724U,
        gamutTag = 1734438260U,
        grayTRCTag = 1800688195U,
        greenColorantTag = 1733843290U,
        greenTRCTag = 1733579331U,
        luminanceTag = 1819635049U,
        measurementTag = 1835360627U,
        mediaBlackPointTag = 1651208308U,
        mediaWhitePointTag = 2004119668U,
        metadataTag = 1835365473U,
        namedColor2Tag = 1852009522U,
        /// <summary>
        /// namedColorType
        /// </summary>
        namedColorTag = 1852010348U,
        outputResponseTag = 1919251312U,
        perceptualRenderingIntentGamutTag = 1919510320U,
        preview0Tag = 1886545200U,
        preview1Tag = 1886545201U,
        preview2Tag = 1886545202U,
        profileDescriptionTag = 1684370275U,
        profileSequenceDescTag = 1886610801U,
        profileSequenceIdentifierTag = 1886611812U,
        ps2CRD0Tag = 1886610480U,
        ps2CRD1Tag = 1886610481U,
        ps2CRD2Tag = 1886610482U,
        ps2CRD3Tag = 1886610483U,
        ps2CSATag = 1886597747U,
        ps2RenderingIntentTag = 1886597737U,
        redColorantTag = 1918392666U,
        redTRCTag = 1918128707U,
        saturationRenderingIntentGamutTag = 1919510322U,
        screeningDescTag = 1935897188U,
        /// <summary>
        /// screeningType
        /// </summary>
        screeningTag = 1935897198U,
        /// <summary>
        /// signatureType
        /// </summary>
        technologyTag = 1952801640U,
        ucrbgTag = 1650877472U,
        viewingCondDescTag = 1987405156U,
        /// <summary>
        /// viewingConditionsType
        /// </summary>
        viewingConditionsTag = 1986618743U,
        // Older names of the same tags, as ColorProfile uses them.
        A2B0Type = AToB0Tag,
        /// <summary>
        /// Because aliases share values, Enum.ToString on such a value may return either the old or
        /// the new name, so compare values, not names.
        /// </summary>
        A2B1Type = AToB1Tag,
        A2B2Type = AToB2Tag,
        B2A0Type = BToA0Tag,
        B2A1Type = BToA1Tag,
        B2A2Type = BToA2Tag,
        B2D0Type = BToD0Tag,
        B2D1Type = BToD1Tag,
        B2D2Type = BToD2Tag,
        B2D3Type = BToD3Tag,
        D2B0Type = DToB0Tag,
        D2B1Type = DToB1Tag,
        D2B2Type = DToB2Tag,
        D2B3Type = DToB3Tag,
        /// <summary>
        /// Adding a member with a value already in the list creates another alias rather than a new
        /// tag, so check new values against the list above.
        /// </summary>
        Description = profileDescriptionTag,
        RedColorant = redColorantTag,
        GreenColorant = greenColorantTag,
        BlueColorant = blueColorantTag,
        RedTrc = redTRCTag,
        GreenTrc = greenTRCTag,
        BlueTrc = blueTRCTag,
        GrayTrc = grayTRCTag,
    }
}
