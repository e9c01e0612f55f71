using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    partial class TransformGroup
    {
        /// <summary>
        /// The children applied in order, the first child first: a point is mapped by child 0,
        /// then by child 1, and so on (row vectors, so the matrices multiply left to right). Null
        /// children are skipped and an empty group is the identity.
        /// </summary>
        public override Matrix3x2Double Value
        {
            get
            {
                Matrix3x2Double result = Matrix3x2Double.Identity;

                TransformCollection children = this.Children;
                for (int i = 0, n = children.Count; i < n; i++)
                {
                    Transform child = children[i];
                    if (child is not null)
                    {
                        result *= child.Value;
                    }
                }

                return result;
            }
        }
    }
}
