/*
 * Walks the indices by adding a fixed prime stride modulo MaxElements + 1, so the order is the
 * same on every run and repeats every MaxElements + 1 calls.
 */
namespace Sollano.IceAudio
{
    public class ShuffleSelection : SelectionStrategy
    {
        private uint _increment;
        private uint _primeNumber;
        private uint _generatedNumber;
        private uint _randomSeed;

        public ShuffleSelection(int maxElements)
            : base(maxElements)
        {
            _randomSeed = 0;
            _generatedNumber = MaxElements > 0 ? _randomSeed % (uint)(MaxElements + 1) : 0;
            _primeNumber = 751;
            _increment = _primeNumber;
        }

        public override int Next()
        {
            if (MaxElements <= 0)
            {
                return 0;
            }
            // With MaxElements 2 the modulus is 3 and 751 mod 3 is 1, so the calls return 1, 2, 0,
            // 1 and so on. Each index is visited once per cycle whenever the modulus is not a
            // multiple of the prime 751.
            _generatedNumber += _increment;
            _generatedNumber %= (uint)(MaxElements + 1);
            return (int)_generatedNumber;
        }
    }
}
