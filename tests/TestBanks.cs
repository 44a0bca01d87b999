using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sollano.Framework.Audio;

namespace Sollano.IceAudio.Tests
{
    /// <summary>
    /// An IceAudioEngine over the stand-in SoundEngine, with bank files written into a temporary
    /// folder that is deleted on Dispose.
    /// </summary>
    internal sealed class TestBanks : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("iceaudio").FullName;

        public SoundEngine SoundEngine { get; } = new SoundEngine();

        public IceAudioEngine AudioEngine { get; }

        public TestBanks()
        {
            AudioEngine = new IceAudioEngine(SoundEngine);
        }

        /// <summary>
        /// The file names of the buffers the device got, in order.
        /// </summary>
        public List<string> PlayedFiles
        {
            get { return SoundEngine.Buffers.Select(b => Path.GetFileName(b.FileName)).ToList(); }
        }

        public string Write(string fileName, string text)
        {
            string path = Path.Combine(_folder, fileName);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Loads a wave bank with one waveform per name, each a WAV file NAME.wav whose sample
        /// rate is 8000 plus its position.
        /// </summary>
        public WaveBank LoadWaveBank(string name, string type, params string[] waveformNames)
        {
            string waveforms = "";
            for (int i = 0; i < waveformNames.Length; i++)
            {
                waveforms += string.Format("<Waveform name='{0}' source='{1}'/>",
                    waveformNames[i], WriteWav(waveformNames[i], 8000 + i));
            }
            string xml = string.Format("<WaveBank name='{0}' type='{1}'>{2}</WaveBank>", name, type, waveforms);
            return AudioEngine.LoadWaveBank(Write(name + ".waves.xml", xml));
        }

        public SoundBank LoadSoundBank(string xml)
        {
            return AudioEngine.LoadSoundBank(Write("sounds.xml", xml));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string WriteWav(string name, int sampleRate)
        {
            string path = Path.Combine(_folder, name + ".wav");
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF"u8);
                writer.Write(40);
                writer.Write("WAVEfmt "u8);
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(sampleRate);
                writer.Write(sampleRate);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write("data"u8);
                writer.Write(4);
                writer.Write(new byte[] { 128, 160, 128, 96 });
            }
            return path;
        }
    }
}
