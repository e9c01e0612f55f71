/*
 * Static table that maps effect names to EffectID values, each built from a fixed GUID string.
 * Every property is expression-bodied, so each read runs Guid.Parse again and constructs a new
 * EffectID; nothing is cached in a field. A malformed GUID string would throw FormatException from
 * Guid.Parse only when that one property is read, not when the class is first used. Callers reach
 * an effect identity through these names instead of repeating the GUID literals.
 */
#nullable enable

using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The 41 entries run in alphabetical order by property name. Adding an entry means one new
    /// line here with its own GUID string; there is no other registration step in this class.
    /// </summary>
    public static class EffectIDs
    {
        /// <summary>
        /// Guid.Parse takes the hyphenated 8-4-4-4-12 form used by every entry, and new(...) is
        /// target-typed to EffectID from the property's declared type. Each access pays a parse and
        /// a construction, so a caller that uses an ID in a hot loop can store it in a local first.
        /// </summary>
        public static EffectID AffineTransform2D => new(Guid.Parse("6aa97485-6354-4cfc-908c-e4a74f62c96c"));
        public static EffectID ArithmeticComposite => new(Guid.Parse("fc151437-049a-4784-a24a-f1c4daf20987"));
        public static EffectID Atlas => new(Guid.Parse("913e2be4-fdcf-4fe2-a5f0-2454f14ff408"));
        public static EffectID BitmapSource => new(Guid.Parse("5fb6c24d-c6dd-4231-9404-50f4d5c3252d"));
        public static EffectID Blend => new(Guid.Parse("81c5b77b-13f8-4cdd-ad20-c890547ac65d"));
        public static EffectID Border => new(Guid.Parse("2a2d49c0-4acf-43c7-8c6a-7c4a27874d27"));
        public static EffectID Brightness => new(Guid.Parse("8cea8d1e-77b0-4986-b3b9-2f0c0eae7887"));
        public static EffectID ColorManagement => new(Guid.Parse("1a28524c-fdd6-4aa4-ae8f-837eb8267b37"));
        public static EffectID ColorMatrix => new(Guid.Parse("921f03d6-641c-47df-852d-b4bb6153ae11"));
        public static EffectID Composite => new(Guid.Parse("48fc9f51-f6ac-48f1-8b58-3b28ac46f76d"));
        public static EffectID ConvolveMatrix => new(Guid.Parse("407f8c08-5533-4331-a341-23cc3877843e"));
        public static EffectID Crop => new(Guid.Parse("e23f7110-0e9a-4324-af47-6a2c0c46f35b"));
        public static EffectID DirectionalBlur => new(Guid.Parse("174319a6-58e9-49b2-bb63-caf2c811a3db"));
        public static EffectID DiscreteTransfer => new(Guid.Parse("90866fcd-488e-454b-af06-e5041b66c36c"));
        public static EffectID DisplacementMap => new(Guid.Parse("edc48364-0417-4111-9450-43845fa9f890"));
        public static EffectID DistantDiffuse => new(Guid.Parse("3e7efd62-a32d-46d4-a83c-5278889ac954"));
        public static EffectID DistantSpecular => new(Guid.Parse("428c1ee5-77b8-4450-8ab5-72219c21abda"));
        public static EffectID DpiCompensation => new(Guid.Parse("6c26c5c7-34e0-46fc-9cfd-e5823706e228"));
        public static EffectID Flood => new(Guid.Parse("61c23c20-ae69-4d8e-94cf-50078df638f2"));
        public static EffectID GammaTransfer => new(Guid.Parse("409444c4-c419-41a0-b0c1-8cd0c0a18e42"));
        public static EffectID GaussianBlur => new(Guid.Parse("1feb6d69-2fe6-4ac9-8c58-1d7f93e7a6a5"));
        public static EffectID Histogram => new(Guid.Parse("881db7d0-f7ee-4d4d-a6d2-4697acc66ee8"));
        public static EffectID HueRotation => new(Guid.Parse("0f4458ec-4b32-491b-9e85-bd73f44d3eb6"));
        public static EffectID LinearTransfer => new(Guid.Parse("ad47c8fd-63ef-4acc-9b51-67979c036c06"));
        public static EffectID LuminanceToAlpha => new(Guid.Parse("41251ab7-0beb-46f8-9da7-59e93fcce5de"));
        public static EffectID Morphology => new(Guid.Parse("eae6c40d-626a-4c2d-bfcb-391001abe202"));
        public static EffectID OpacityMetadata => new(Guid.Parse("6c53006a-4450-4199-aa5b-ad1656fece5e"));
        public static EffectID PerspectiveTransform3D => new(Guid.Parse("c2844d0b-3d86-46e7-85ba-526c9240f3fb"));
        public static EffectID PointDiffuse => new(Guid.Parse("b9e303c3-c08c-4f91-8b7b-38656bc48c20"));
        public static EffectID PointSpecular => new(Guid.Parse("09c3ca26-3ae2-4f09-9ebc-ed3865d53f22"));
        /// <summary>
        /// Premultiply and UnPremultiply sit apart only because the list is sorted alphabetically;
        /// their casing is kept exactly as written.
        /// </summary>
        public static EffectID Premultiply => new(Guid.Parse("06eab419-deed-4018-80d2-3e1d471adeb2"));
        public static EffectID Saturation => new(Guid.Parse("5cb2d9cf-327d-459f-a0ce-40c0b2086bf7"));
        public static EffectID Scale => new(Guid.Parse("9daf9369-3846-4d0e-a44e-0c607934a5d7"));
        public static EffectID Shadow => new(Guid.Parse("c67ea361-1863-4e69-89db-695d3e9a5b6b"));
        public static EffectID SpotDiffuse => new(Guid.Parse("818a1105-7932-44f4-aa86-08ae7b2f2c93"));
        public static EffectID SpotSpecular => new(Guid.Parse("edae421e-7654-4a37-9db8-71acc1beb3c1"));
        public static EffectID TableTransfer => new(Guid.Parse("5bf818c3-5e43-48cb-b631-868396d6a1d4"));
        public static EffectID Tile => new(Guid.Parse("b0784138-3b76-4bc5-b13b-0fa2ad02659f"));
        public static EffectID Transform3D => new(Guid.Parse("e8467b04-ec61-4b8a-b5de-d4d73debea5a"));
        public static EffectID Turbulence => new(Guid.Parse("cf2bb6ae-889a-4ad7-ba29-a2fd732c9fc9"));
        public static EffectID UnPremultiply => new(Guid.Parse("fb9ac489-ad8d-41ed-9999-bb6347d110f7"));
    }
}
