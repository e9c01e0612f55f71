using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Controls
{
    internal static class FormExtensions
    {
        /// <summary>
        /// Returns a recursive enumeration of all owned Forms of the given Form instance.
        /// </summary>
        /// <param name="form">The <see cref="Form"/> instance to enumerate.</param>
        /// <param name="includeRoot">
        /// When <see langword="true"/>, the given <see cref="Form"/> is included
        /// as the first item in the results.
        /// </param>
        /// <returns>A recursive enumeration of all of the owned forms.</returns>
        public static IEnumerable<Form> EnumerateOwnedFormsDepthFirst(this Form form, bool includeRoot = false)
        {
            Validate.IsNotNull(form);

            return EnumerateOwnedFormsDepthFirstImpl(form, includeRoot);
        }

        /// <summary>
        /// This is a separate iterator, so the null check in the public method throws at call time
        /// rather than on first enumeration.
        /// </summary>
        private static IEnumerable<Form> EnumerateOwnedFormsDepthFirstImpl(
            Form form,
            bool includeRoot)
        {
            // Pre-visit
            if (includeRoot)
            {
                // Pre-order: a form is yielded before the forms it owns.
                yield return form;
            }

            // Recurse
            foreach (var ownedForm in form.OwnedForms)
            {
                // Owned forms are always passed true, because each one is part of the result even
                // when the top-level root is not.
                foreach (var visitOwnedForm in EnumerateOwnedFormsDepthFirstImpl(ownedForm, true))
                {
                    yield return visitOwnedForm;
                }
            }
        }

        /// <summary>
        /// Determines whether none of the forms owned (directly or indirectly) by the given <see cref="Form"/> is modal.
        /// </summary>
        /// <param name="form">The <see cref="Form"/> instance.</param>
        public static bool IsActiveMode(this Form form)
        {
            // The root form is excluded, so only modality among owned forms counts, at any depth.
            // A form with no owned forms returns true.
            if (form.EnumerateOwnedFormsDepthFirst().Any(f => f.Modal))
            {
                return false;
            }

            return true;
        }
    }
}
