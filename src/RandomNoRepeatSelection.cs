/*
 * Picks a random index but draws again whenever the result equals the last value returned, unless
 * only one element exists.
 */
namespace Sollano.IceAudio
{
    public class RandomNoRepeatSelection : RandomSelection
    {
        private int _lastNumber = -1;

        public RandomNoRepeatSelection(int maxElements)
            : base(maxElements)
        {
        }

        public RandomNoRepeatSelection(int maxElements, int seed)
            : base(maxElements, seed)
        {
        }

        /// <summary>
        /// The MaxElements &gt; 0 guard lets index 0 repeat when it is the only choice; without it
        /// the loop would never end.
        /// </summary>
        public override int Next()
        {
            int number = -1;
            do
            {
                number = base.Next();
            }
            while (number == _lastNumber && MaxElements > 0);
            _lastNumber = number;
            return _lastNumber;
        }
    }
}
