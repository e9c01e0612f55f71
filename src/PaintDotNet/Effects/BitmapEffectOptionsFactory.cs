namespace PaintDotNet.Effects
{
    /// <summary>
    /// Base record that only supplies the static factory; its constructors are private protected,
    /// so only derived records in this assembly can extend it.
    /// </summary>
    public abstract record BitmapEffectOptionsFactory : EffectOptionsBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="BitmapEffectOptions"/> using the latest available version.
        /// </summary>
        /// <returns>A new instance of <see cref="BitmapEffectOptions"/>.</returns>
        public new static BitmapEffectOptions Create()
        {
            // Callers always receive Version1, so the newest supported version is fixed here.
            return new BitmapEffectOptions(BitmapEffectOptionsVersion.Version1);
        }

        private protected BitmapEffectOptionsFactory()
        {
        }

        private protected BitmapEffectOptionsFactory(IEffectOptions cloneFrom)
            : base(cloneFrom)
        {
        }
    }
}
