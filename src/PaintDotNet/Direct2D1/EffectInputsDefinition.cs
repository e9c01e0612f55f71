/*
 * Describes the inputs an effect accepts: optional lower and upper counts plus a list of named
 * inputs. Both constructors end in the same list handling, so Inputs is never null.
 */
#nullable enable

using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    public sealed class EffectInputsDefinition
    {
        public int? MinInputs { get; private set; }
        public int? MaxInputs { get; private set; }
        public IReadOnlyList<EffectInputDefinition> Inputs { get; private set; }

        /// <summary>
        /// The counts are stored as given, with no range or min ≤ max check; null means no limit is
        /// recorded.
        /// </summary>
        public EffectInputsDefinition(int? minInputs, int? maxInputs, IEnumerable<EffectInputDefinition>? inputs)
        {
            this.MinInputs = minInputs;
            this.MaxInputs = maxInputs;

            // A null sequence becomes an empty array, so callers can enumerate Inputs without a
            // null test.
            var inputsArray = inputs?.ToArrayEx();
            if (inputsArray is null)
            {
                inputsArray = Array.Empty<EffectInputDefinition>();
            }

            this.Inputs = new ReadOnlyCollection<EffectInputDefinition>(inputsArray);
        }

        /// <summary>
        /// This overload lets inputs be listed inline; the cast picks the IEnumerable overload
        /// rather than calling itself.
        /// </summary>
        public EffectInputsDefinition(int? minInputs, int? maxInputs, params EffectInputDefinition[]? inputs)
            : this(minInputs, maxInputs, (IEnumerable<EffectInputDefinition>?)inputs)
        {
        }
    }
}
