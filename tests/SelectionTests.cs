/*
 * Tests the classes that pick which waveform index a sound plays next. Sequential order is checked
 * through a loaded sound bank, while RandomSelection, RandomNoRepeatSelection and ShuffleSelection
 * are built directly, and the tests treat their first argument as the highest index, inclusive.
 * The last test shows that changing a sound's play mode or adding a waveform rebuilds its picker.
 */
using System.Linq;
using Xunit;

namespace Sollano.IceAudio.Tests
{
    public class SelectionTests
    {
        /// <summary>
        /// Sound bank template whose {0} takes the play mode name; its one sound has waveforms A, B
        /// and C.
        /// </summary>
        private const string Sounds =
            "<SoundBank><Sound Name='Step' PlayModeType='{0}'>" +
            "<Waveform WaveBank='W' Waveform='A'/><Waveform WaveBank='W' Waveform='B'/><Waveform WaveBank='W' Waveform='C'/></Sound></SoundBank>";

        [Fact]
        public void Sequential_PlaysInOrderAndWraps()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B", "C");
                SoundBank soundBank = banks.LoadSoundBank(string.Format(Sounds, "Sequential"));

                for (int i = 0; i < 4; i++)
                {
                    soundBank.PlaySound("Step");
                }

                // The fourth play wraps back to index 0.
                Assert.Equal(new[] { "A.wav", "B.wav", "C.wav", "A.wav" }, banks.PlayedFiles);
            }
        }

        [Fact]
        public void Random_StaysWithinAndReachesEveryIndex()
        {
            RandomSelection selection = new RandomSelection(2, 1);

            // With 300 picks from three indices, missing one of them by chance is vanishingly
            // unlikely.
            int[] picks = Enumerable.Range(0, 300).Select(i => selection.Next()).ToArray();

            Assert.Equal(new[] { 0, 1, 2 }, picks.Distinct().OrderBy(p => p));
        }

        [Fact]
        public void RandomNoRepeat_NeverRepeatsUnlessThereIsOneElement()
        {
            RandomNoRepeatSelection selection = new RandomNoRepeatSelection(1, 1);

            int[] picks = Enumerable.Range(0, 100).Select(i => selection.Next()).ToArray();

            // Skip(1).Zip(picks) pairs each pick with the one before it, giving 99 pairs.
            Assert.All(picks.Skip(1).Zip(picks), pair => Assert.NotEqual(pair.First, pair.Second));
            // With only index 0 a repeat cannot be avoided, so 0 is given on each call.
            Assert.Equal(new[] { 0, 0 }, new[] { new RandomNoRepeatSelection(0, 1).Next(), new RandomNoRepeatSelection(0, 1).Next() });
        }

        [Fact]
        public void Shuffle_GivesEveryIndexOncePerRound()
        {
            ShuffleSelection selection = new ShuffleSelection(4);

            for (int round = 0; round < 2; round++)
            {
                // Sorted, five picks must equal 0 to 4, so each round is a full permutation; the
                // second round checks that a new one starts.
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => selection.Next()).OrderBy(p => p));
            }
        }

        [Fact]
        public void ChangingPlayModeOrAddingAWaveform_RebuildsTheChoice()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B", "C", "D");
                SoundBank soundBank = banks.LoadSoundBank(string.Format(Sounds, "Shuffle"));
                Sound sound = soundBank["Step"];

                soundBank.PlaySound("Step");
                sound.PlayModeType = PlayModeType.Sequential;
                soundBank.PlaySound("Step");
                sound.Add(new Sound.Waveform { WaveBankName = "W", WaveformName = "D" });
                for (int i = 0; i < 4; i++)
                {
                    soundBank.PlaySound("Step");
                }

                // After the shuffled first pick, A follows the switch to Sequential and A comes
                // again after D is added: both changes restart the order at index 0, which then
                // runs through to D.
                Assert.Equal(new[] { "B.wav", "A.wav", "A.wav", "B.wav", "C.wav", "D.wav" }, banks.PlayedFiles);
            }
        }
    }
}
