// Stand-in for the maker's sound framework Sollano.Framework.Audio, the layer over the sound
// device. It plays no sound: it opens each file it is given, reads the sample rate from its WAV
// header and keeps a record of the buffers it made so that callers can see what reached it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Sollano.Framework.Audio
{
    public enum BufferPlayState
    {
        Stopped,
        Playing,
        Paused
    }

    public enum VolumeMode
    {
        Absolute
    }

    public class SoundEngine
    {
        private List<SoundBuffer> _buffers = new List<SoundBuffer>();

        /// <summary>
        /// Every buffer this engine made, in the order they were made.
        /// </summary>
        public List<SoundBuffer> Buffers { get { return _buffers; } }

        public SoundBuffer CreateSoundBuffer(string filename, bool streaming)
        {
            SoundBuffer buffer = new SoundBuffer(filename, streaming, ReadSampleRate(filename));
            _buffers.Add(buffer);
            return buffer;
        }

        /// <summary>
        /// Walks the RIFF chunks after the 12-byte header to the "fmt " chunk, whose sample rate
        /// stands 4 bytes into its data.
        /// </summary>
        private static int ReadSampleRate(string filename)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(filename)))
            {
                reader.ReadBytes(12);
                while (true)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        reader.ReadInt32();
                        return reader.ReadInt32();
                    }
                    reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                }
            }
        }
    }

    public class SoundBuffer : IDisposable
    {
        public string FileName { get; private set; }

        public bool Streaming { get; private set; }

        public bool Looping { get; private set; }

        public BufferPlayState State { get; private set; }

        public int Frequency { get; set; }

        public int Pan { get; set; }

        public int Volume { get; set; }

        public VolumeMode VolumeMode { get; set; }

        public int VolumeNormal { get; set; }

        public int VolumeLow { get; set; }

        public int VolumeStep { get; set; }

        internal SoundBuffer(string filename, bool streaming, int frequency)
        {
            FileName = filename;
            Streaming = streaming;
            Frequency = frequency;
        }

        public void Play(bool loop)
        {
            Looping = loop;
            State = BufferPlayState.Playing;
        }

        public void Pause()
        {
            State = BufferPlayState.Paused;
        }

        public void Stop()
        {
            State = BufferPlayState.Stopped;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
