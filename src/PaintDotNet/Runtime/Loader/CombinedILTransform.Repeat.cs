/*
 * Chains IL line transforms into one: each stage receives the previous stage's output, in the
 * order the stages were added, and the final sequence is returned. Plain delegates can be added
 * too and are wrapped as transforms.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader
{
    internal sealed class CombinedILTransform(IEnumerable<IILTransform> transforms) : IILTransform
    {
        private readonly List<IILTransform> transforms = new(transforms);

        public CombinedILTransform()
            : this([])
        {
        }

        public void Add(IILTransform transform)
        {
            this.transforms.Add(transform);
        }

        public void Add(Func<IEnumerable<string>, IEnumerable<string>> transformFunc)
        {
            this.transforms.Add(new DelegateTransform(transformFunc));
        }

        private sealed class DelegateTransform(Func<IEnumerable<string>, IEnumerable<string>> transformFunc) : IILTransform
        {
            public IEnumerable<string> Transform(IEnumerable<string> ilLines)
            {
                return transformFunc(ilLines);
            }
        }

        public IEnumerable<string> Transform(IEnumerable<string> ilLines)
        {
            foreach (var transform in this.transforms)
            {
                // Reassigning ilLines feeds each result into the next transform; with no
                // transforms the input comes back as given.
                ilLines = transform.Transform(ilLines);
            }

            return ilLines;
        }
    }
}
