/*
 * Tests Sound playback through SoundBank and through direct Sound calls. Each play asks the engine
 * for a new buffer from the chosen waveform and stops the one before. The buffer streams when the
 * wave bank is StreamFromDisk and takes the loop flag and the sound's volume. A sound whose wave
 * bank or waveform cannot be found is still returned, but it makes no buffer and stays Stopped.
 */
using Sollano.Framework.Audio;
using Xunit;

namespace Sollano.IceAudio.Tests
{
    public class SoundTests
    {
        /// <summary>
        /// NoBank names a wave bank that is never loaded, and NoWave names a waveform that W does
        /// not hold.
        /// </summary>
        private const string Sounds =
            "<SoundBank Name='Game'>" +
            "<Sound Name='Step' PlayModeType='Sequential' Volume='-500'>" +
            "<Waveform WaveBank='W' Waveform='A'/><Waveform WaveBank='W' Waveform='B'/><Waveform WaveBank='W' Waveform='C'/></Sound>" +
            "<Sound Name='NoBank'><Waveform WaveBank='Other' Waveform='A'/></Sound>" +
            "<Sound Name='NoWave'><Waveform WaveBank='W' Waveform='Z'/></Sound>" +
            "</SoundBank>";

        [Fact]
        public void PlaySound_GivesTheDeviceTheWaveformAndReleasesThePreviousOne()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "StreamFromDisk", "A", "B", "C");
                SoundBank soundBank = banks.LoadSoundBank(Sounds);

                // The second argument is the loop flag, as seen on the buffer below.
                Sound sound = soundBank.PlaySound("Step", true);

                SoundBuffer first = Assert.Single(banks.SoundEngine.Buffers);
                Assert.Equal(new[] { "A.wav" }, banks.PlayedFiles);
                Assert.True(first.Streaming);
                Assert.True(first.Looping);
                Assert.Equal(-500, first.Volume);
                Assert.Equal(BufferPlayState.Playing, sound.State);

                // The one-argument overload plays without looping, and the sequential order moves
                // on to B.
                soundBank.PlaySound("Step");

                Assert.Equal(new[] { "A.wav", "B.wav" }, banks.PlayedFiles);
                Assert.False(banks.SoundEngine.Buffers[1].Looping);
                // The earlier buffer is stopped when the new one starts.
                Assert.Equal(BufferPlayState.Stopped, first.State);
                Assert.Equal(BufferPlayState.Playing, sound.State);
            }
        }

        [Fact]
        public void PlaySound_UnknownSoundOrWaveform_PlaysNothing()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "LoadIntoMemory", "A");
                SoundBank soundBank = banks.LoadSoundBank(Sounds);

                Assert.Null(soundBank.PlaySound("Missing", false));
                // A known sound is returned even when nothing plays, unlike an unknown name.
                Assert.Equal(BufferPlayState.Stopped, soundBank.PlaySound("NoBank", false).State);
                Assert.Equal(BufferPlayState.Stopped, soundBank.PlaySound("NoWave", false).State);
                Assert.Empty(banks.SoundEngine.Buffers);
            }
        }

        [Fact]
        public void Play_ByIndex_PlaysThatWaveform()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B", "C");
                Sound sound = banks.LoadSoundBank(Sounds)["Step"];

                // Index 2 picks C directly, skipping the sequential order; the LoadIntoMemory bank
                // makes a non-streaming buffer.
                sound.Play(2, true);

                Assert.Equal(new[] { "C.wav" }, banks.PlayedFiles);
                Assert.False(banks.SoundEngine.Buffers[0].Streaming);
                Assert.True(banks.SoundEngine.Buffers[0].Looping);
            }
        }

        [Fact]
        public void PauseStopUpdateAndDispose_ControlThePlayingBuffer()
        {
            using (TestBanks banks = new TestBanks())
            {
                banks.LoadWaveBank("W", "LoadIntoMemory", "A", "B", "C");
                Sound sound = banks.LoadSoundBank(Sounds)["Step"];
                sound.Play(0, false);
                SoundBuffer buffer = banks.SoundEngine.Buffers[0];

                sound.Pause();
                Assert.Equal(BufferPlayState.Paused, sound.State);
                sound.Stop();
                Assert.Equal(BufferPlayState.Stopped, sound.State);

                sound.Volume = -900;
                sound.VolumeNormal = -100;
                sound.VolumeLow = -2000;
                sound.VolumeStep = 50;
                // Update copies the volume range to the buffer; the Volume assertion expects the
                // -500 the buffer took at play, not the -900 set since.
                sound.Update();
                Assert.Equal((-100, -2000, 50), (buffer.VolumeNormal, buffer.VolumeLow, buffer.VolumeStep));
                Assert.Equal(-500, buffer.Volume);

                sound.Play(1, false);
                // Dispose stops the buffer from the second play and leaves the sound Stopped.
                sound.Dispose();
                Assert.Equal(BufferPlayState.Stopped, banks.SoundEngine.Buffers[1].State);
                Assert.Equal(BufferPlayState.Stopped, sound.State);
            }
        }
    }
}
