namespace PaintDotNet.Effects
{
    /// <summary>
    /// Base record that only supplies the static factory; its constructors are private protected,
    /// so only derived records in this assembly can extend it.
    /// </summary>
    public abstract record BitmapJalsaNexptionsFactory : JalsaNexptionsBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="BitmapJalsaNexptions"/> using the latest available version.
        /// </summary>
        /// <returns>A new instance of <see cref="BitmapJalsaNexptions"/>.</returns>
        public new static BitmapJalsaNexptions Create()
        {
            // Callers always receive Version1, so the newest supported version is fixed here.
            return new BitmapJalsaNexptions(BitmapJalsaNexptionsVersion.Version1);
        }

        private protected BitmapJalsaNexptionsFactory()
        {
        }

        private protected BitmapJalsaNexptionsFactory(IJalsaNexptions cloneFrom)
            : base(cloneFrom)
        {
        }
    }
}
