/*
 * Loads wave banks and sound banks from files, keeps each kind in a list in load order, and links
 * the two. A sound names each of its waveforms by a bank name and a waveform name. PrepareSound
 * resolves that pair to a WaveBank waveform, and the waveform's buffer comes from the wrapped
 * SoundEngine through CreateSoundBuffer.
 */
using System.Collections.Generic;
using Sollano.Framework.Audio;

namespace Sollano.IceAudio
{
    public class IceAudioEngine
    {
        private SoundEngine _soundEngine;
        private List<SoundBank> _soundBanks = new List<SoundBank>();
        private List<WaveBank> _waveBanks = new List<WaveBank>();

        public List<WaveBank> WaveBanks { get { return _waveBanks; } }

        public List<SoundBank> SoundBanks { get { return _soundBanks; } }

        public IceAudioEngine(SoundEngine soundEngine)
        {
            _soundEngine = soundEngine;
        }

        /// <summary>
        /// The WaveBank constructor parses the file before the bank is added, so a load that throws
        /// leaves the list unchanged.
        /// </summary>
        public WaveBank LoadWaveBank(string filename)
        {
            WaveBank waveBank = new WaveBank(this, filename);
            _waveBanks.Add(waveBank);
            return waveBank;
        }

        public SoundBank LoadSoundBank(string filename)
        {
            SoundBank soundBank = new SoundBank(this, filename);
            _soundBanks.Add(soundBank);
            return soundBank;
        }

        /// <summary>
        /// Searches the banks in load order, so if several banks share a Name, the first one loaded
        /// wins. Returns null when no bank matches or the matching bank has no waveform of that
        /// name.
        /// </summary>
        internal WaveBank.Waveform PrepareSound(Sound.Waveform waveform)
        {
            foreach (WaveBank waveBank in _waveBanks)
            {
                if (waveBank.Name == waveform.WaveBankName)
                {
                    return waveBank.Prepare(waveform.WaveformName);
                }
            }
            return null;
        }

        internal SoundBuffer CreateSoundBuffer(string filename, bool streaming)
        {
            return _soundEngine.CreateSoundBuffer(filename, streaming);
        }
    }
}
