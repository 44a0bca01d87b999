/*
 * Picks a uniformly random index from 0 to MaxElements inclusive with System.Random, seeded from
 * the tick count unless a seed is given.
 */
using System;

namespace Sollano.IceAudio
{
    public class RandomSelection : SelectionStrategy
    {
        private Random _random;

        public RandomSelection(int maxElements)
            : this(maxElements, Environment.TickCount)
        {
        }

        public RandomSelection(int maxElements, int seed)
            : base(maxElements)
        {
            _random = new Random(seed);
        }

        public override int Next()
        {
            // The upper bound of Random.Next is exclusive, hence the + 1: MaxElements 2 yields 0,
            // 1 or 2.
            return _random.Next(0, MaxElements + 1);
        }
    }
}
