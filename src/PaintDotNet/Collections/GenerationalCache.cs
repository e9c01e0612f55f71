using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    // In a GenerationalCache:
    // When an item is Get()'d, it is first added to the end of the newest 
    // generation (index 0).
    // When ShouldCollect() returns true, all of the items in the oldest 
    // generation are destroyed, the generations are shifted to the right 
    // (index 0 -> index 1 -> index 2, etc), and a newly created generation is 
    // prepended (index 0).
    // This has the effect that items which have not been Get()'d for a long 
    // time will be eventually be destroyed and removed from the cache.
    // Generation count has a minimum of 2. The default is 3.
    public abstract class GenerationalCache<TKey, TItem>
        : IDisposable
        where TItem : class
    {
        /// <summary>
        /// With N generations, an item not fetched again is disposed on the Nth collection after
        /// its last Get; with the default of 3 that is the third.
        /// </summary>
        private const int defaultGenCount = 3;
        /// <summary>
        /// Dispose sets this to -1, and VerifyNotDisposed treats -1 as the disposed marker.
        /// </summary>
        int totalItemCount;
        /// <summary>
        /// Index 0 is the newest generation. A key sits in at most one generation, because a hit
        /// moves it and a miss adds it only after the search found it nowhere.
        /// </summary>
        Dictionary<TKey, TItem>[] generations;

        public abstract bool ShouldCollect();
        public abstract TItem CreateItem(TKey key);
        public abstract void DisposeItem(TItem item);

        public int GenerationCount
        {
            get
            {
                return generations.Length;
            }
        }

        public int TotalItemCount
        {
            get
            {
                return totalItemCount;
            }
        }

        public int GetGenerationItemCount(int generation)
        {
            return generations[generation].Count;
        }

        private void VerifyNotDisposed()
        {
            if (totalItemCount == -1)
            {
                throw new ObjectDisposedException(string.Format("GenerationalCache<{0}, {1}>", typeof(TKey).FullName, typeof(TItem).FullName));
            }
        }

        /// <summary>
        /// Disposes every item in the oldest generation, then ages the rest by one slot.
        /// </summary>
        private void Collect()
        {
            int lastGenIndex = generations.Length - 1;

            if (generations[lastGenIndex] != null)
            {
                foreach (TItem item in generations[lastGenIndex].Values)
                {
                    DisposeItem(item);
                }

                // The count is subtracted before the slot is cleared, so TotalItemCount matches
                // the items still held.
                totalItemCount -= generations[lastGenIndex].Count;
                generations[lastGenIndex] = null;
            }

            // Runs from the oldest end so each slot is read before it is overwritten.
            for (int genIndex = lastGenIndex; genIndex > 0; --genIndex)
            {
                generations[genIndex] = generations[genIndex - 1];
            }

            // Note: The newest gen (index 0) will always be non-null at this point
             generations[0] = new Dictionary<TKey, TItem>();
        }

        private void CollectIfNecessary()
        {
            bool shouldCollect = this.ShouldCollect();

            if (shouldCollect)
            {
                this.Collect();
            }
        }

        public TItem Get(TKey key)
        {
            VerifyNotDisposed();
            // Collecting before the lookup means the item returned here is never disposed during
            // this same call.
            CollectIfNecessary();

            TItem item = null;
            bool foundIt = false;

            int genIndex = 0;
            do
            {
                if (generations[genIndex].TryGetValue(key, out item))
                {
                    foundIt = true;
                    break;
                }

                ++genIndex;
            } while (genIndex < generations.Length && generations[genIndex] != null && genIndex < generations.Length);

            if (!foundIt)
            {
                // Only a miss creates an item. If CreateItem throws, nothing is added and the
                // count is unchanged.
                item = CreateItem(key);
                generations[0].Add(key, item); // add to the newest gen
                ++totalItemCount;
            }
            else if (genIndex != 0)
            {
                // on cache hit, move item into newest gen so it cannot be destroyed before N cycles
                generations[genIndex].Remove(key);
                generations[0].Add(key, item); // add to the newest gen
            }

            return item;
        }

        public GenerationalCache()
            : this(defaultGenCount)
        {
        }

        public GenerationalCache(int generationCount)
        {
            if (generationCount < 2)
            {
                throw new ArgumentOutOfRangeException("generationCount must be 2 or more");
            }

            this.generations = ArrayUtil.CreateAndFill<Dictionary<TKey, TItem>>(generationCount);
        }

        /// <summary>
        /// One Collect per generation retires each original generation in turn, so every cached
        /// item is disposed whatever ShouldCollect says. A second Dispose finds only empty
        /// generations and disposes nothing.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < this.generations.Length; ++i)
            {
                Collect();
            }

            // Later Get calls throw ObjectDisposedException.
            totalItemCount = -1;
        }
    }
}
