/*
 * Tests WaveBank directly. Playing a waveform by name makes a new buffer each time and stops the
 * last one, while replaying the returned Waveform reuses its current buffer. Dispose stops every
 * buffer, even one a sound started, and empties the bank.
 */
using Sollano.Framework.Audio;
using Xunit;

namespace Sollano.IceAudio.Tests
{
    public class WaveBankTests
    {
        [Fact]
        public void Play_MakesAFreshBufferWhileWaveformPlayKeepsItsOwn()
        {
            using (TestBanks banks = new TestBanks())
            {
                WaveBank waveBank = banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B");

                WaveBank.Waveform waveform = waveBank.Play("B", false);
                waveBank.Play("B", false);
                Assert.Equal(new[] { "B.wav", "B.wav" }, banks.PlayedFiles);
                Assert.Equal(BufferPlayState.Stopped, banks.SoundEngine.Buffers[0].State);

                // No new buffer is made: the Waveform plays the buffer from the second call, now
                // looping.
                waveform.Play(true);
                Assert.Equal(2, banks.SoundEngine.Buffers.Count);
                Assert.True(banks.SoundEngine.Buffers[1].Looping);
                // TestBanks writes each WAV with sample rate 8000 plus its position, and B is at
                // position 1.
                Assert.Equal(8001, waveform.Frequency);

                waveBank.Stop("B");
                Assert.Equal(BufferPlayState.Stopped, waveform.State);
                // Prepare gives null for a name the bank lacks.
                Assert.Null(waveBank.Prepare("Missing"));
            }
        }

        [Fact]
        public void Dispose_ReleasesEveryBufferAndEmptiesTheBank()
        {
            using (TestBanks banks = new TestBanks())
            {
                WaveBank waveBank = banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B");
                Sound sound = banks.LoadSoundBank(
                    "<SoundBank><Sound Name='S'><Waveform WaveBank='W' Waveform='A'/></Sound></SoundBank>").PlaySound("S", true);
                WaveBank.Waveform b = waveBank.Play("B", true);

                waveBank.Dispose();

                // This includes the buffer the sound S started from waveform A.
                Assert.All(banks.SoundEngine.Buffers, buffer => Assert.Equal(BufferPlayState.Stopped, buffer.State));
                Assert.Equal(0, waveBank.Count);
                Assert.Null(waveBank.Prepare("A"));
                // After Dispose the Waveform reads frequency 0 and Stopped.
                Assert.Equal(0, b.Frequency);
                Assert.Equal(BufferPlayState.Stopped, b.State);
                Assert.Equal(BufferPlayState.Stopped, sound.State);
            }
        }
    }
}
