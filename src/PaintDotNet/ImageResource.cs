using PaintDotNet.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet
{
    // This class is used to make large system resources more manageable, i.e.
    // memory usage.
    // It's sometimes more efficient to allow the system to re-load resources
    // than it is to maintain a reference to them.
    public abstract class ImageResource
    {
        private static long nextID;

        private long id;
        private Image image;

        /// <summary>
        /// Gets an ID that is unique to the current instance of Paint.NET.
        /// </summary>
        public long ID
        {
            get
            {
                return this.id;
            }
        }

        protected abstract Image Load();

        public Image Reference
        {
            get
            {
                if (this.image == null)
                {
                    lock (this)
                    {
                        if (this.image == null)
                        {
                            // Load runs at most once per instance here, because the second null
                            // check inside the lock skips it when another thread has already
                            // filled the cache.
                            this.image = Load();
                        }
                    }
                }

                return this.image;
            }
        }

        public Image GetCopy()
        {
            // Unlike Reference, each call returns a new image that the caller owns, and it is not
            // cached.
            return Load();
        }

        public static ImageResource FromImage(Image image)
        {
            Validate.IsNotNull(image, "image");

            return new FromImageResource(image); 
        }

        private sealed class FromImageResource
            : ImageResource
        {
            protected override Image Load()
            {
                // The image given to the constructor is already cached, so Reference returns it
                // without calling Load, and each copy is a fresh clone of that one picture.
                return (Image)this.Reference.Clone();
            }

            public FromImageResource(Image image)
                : base(image)
            {
            }
        }

        /// <summary>
        /// Empty constructor
        /// </summary>
        internal ImageResource()
            : this(null)
        {
        }

        internal ImageResource(Image image)
        {
            unchecked
            {
                // Interlocked makes concurrent constructions get distinct numbers; the first
                // instance gets 1, the next 2, and so on.
                this.id = Interlocked.Increment(ref nextID);
            }

            this.image = image;
        }

    }
}
