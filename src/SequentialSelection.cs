/*
 * Defines the index-picking contract Sound uses, in which MaxElements is the highest valid index,
 * and a strategy that cycles through the indices in order.
 */
namespace Sollano.IceAudio
{
    public abstract class SelectionStrategy
    {
        public int MaxElements { get; private set; }

        public SelectionStrategy(int maxElements)
        {
            MaxElements = maxElements;
        }

        public abstract int Next();
    }

    public class SequentialSelection : SelectionStrategy
    {
        /// <summary>
        /// Starts at -1 so the first Next returns 0; with MaxElements 2 the sequence is 0, 1, 2, 0,
        /// 1 and so on.
        /// </summary>
        private int _current = -1;

        public SequentialSelection(int maxElements)
            : base(maxElements)
        {
        }

        public override int Next()
        {
            _current += 1;
            if (_current > MaxElements)
            {
                _current = 0;
            }
            return _current;
        }
    }
}
