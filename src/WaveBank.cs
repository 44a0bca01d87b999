/*
 * Loads a named set of audio files from an XML manifest and hands out Waveform objects, each able
 * to hold one SoundBuffer. The bank's Type decides whether buffers are created for streaming or
 * loaded into memory. Every preparation path ends in Waveform.Prepare, which replaces any existing
 * buffer with a fresh one from IceAudioEngine.CreateSoundBuffer. A Waveform starts without a
 * buffer; until it is prepared, its properties return defaults and ignore writes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sollano.Framework.Audio;

namespace Sollano.IceAudio
{
    public enum WaveBankType
    {
        LoadIntoMemory,
        StreamFromDisk
    }

    public sealed class WaveBank : IDisposable
    {
        /// <summary>
        /// Keyed by waveform name; names must be unique within a bank because Dictionary.Add throws
        /// on a duplicate key.
        /// </summary>
        private Dictionary<string, Waveform> _waveforms = new Dictionary<string, Waveform>();
        private IceAudioEngine _audioEngine;
        
        public string Name { get; set; }

        public WaveBankType Type { get; set; }

        public int Count { get { return _waveforms.Count; } }

        /// <summary>
        /// Unlike SoundBank, this manifest uses lower-case attribute names: name and type on the
        /// root, name and source on each child. XML attribute names are case-sensitive.
        /// </summary>
        internal WaveBank(IceAudioEngine audioEngine, string filename)
        {
            _audioEngine = audioEngine;

            XmlDocument dom = new XmlDocument();
            // A null resolver keeps the loader from fetching external resources the file refers
            // to.
            dom.XmlResolver = null;
            dom.Load(filename);
            XmlNode waveBankNode = dom.SelectSingleNode("WaveBank");

            // A root element other than WaveBank leaves the bank empty, with a null Name and the
            // default Type, LoadIntoMemory.
            if (waveBankNode != null)
            {
                Name = waveBankNode.Attributes["name"].Value;
                // Enum.Parse is case-sensitive here, so the value must be exactly LoadIntoMemory,
                // StreamFromDisk or a numeric value; any other text throws ArgumentException.
                Type = (WaveBankType)Enum.Parse(typeof(WaveBankType), waveBankNode.Attributes["type"].Value);
                foreach (XmlNode waveformNode in waveBankNode.ChildNodes)
                {
                    if (waveformNode.NodeType != XmlNodeType.Comment)
                    {
                        Waveform waveform = new Waveform(this);
                        waveform.Name = waveformNode.Attributes["name"].Value;
                        // Path is stored as written and passed unchanged to CreateSoundBuffer when
                        // the waveform is prepared.
                        waveform.Path = waveformNode.Attributes["source"].Value;

                        _waveforms.Add(waveform.Name, waveform);
                    }
                }
            }
        }

        /// <summary>
        /// Releases every buffer and empties the dictionary, so later lookups by name return null.
        /// Waveform objects already handed out lose their buffer but can get a new one through
        /// their own Play.
        /// </summary>
        public void Dispose()
        {
            foreach (Waveform waveform in _waveforms.Values)
            {
                waveform.Dispose();
            }
            _waveforms.Clear();
        }

        /// <summary>
        /// Always creates a new buffer and disposes any buffer the waveform already held, so
        /// playback starts on a fresh buffer. Returns null for an unknown name.
        /// </summary>
        public Waveform Play(string waveformName, bool loop)
        {
            Waveform waveform = GetWaveform(waveformName);
            if (waveform != null)
            {
                waveform.Prepare(_audioEngine, Type == WaveBankType.StreamFromDisk);
                waveform.Play(loop);
            }
            return waveform;
        }

        public void Stop(string waveformName)
        {
            Waveform waveform = GetWaveform(waveformName);
            if (waveform != null)
            {
                waveform.Stop();
            }
        }

        /// <summary>
        /// Called by IceAudioEngine.PrepareSound. Every Sound that references this name gets the
        /// same Waveform object, and each call here replaces that object's buffer.
        /// </summary>
        public Waveform Prepare(string waveformName)
        {
            Waveform waveform = GetWaveform(waveformName);
            if (waveform != null)
            {
                waveform.Prepare(_audioEngine, Type == WaveBankType.StreamFromDisk);
            }
            return waveform;
        }

        /// <summary>
        /// Lets an unprepared Waveform get a buffer using this bank's engine and streaming setting.
        /// </summary>
        internal void Prepare(Waveform waveform)
        {
            waveform.Prepare(_audioEngine, Type == WaveBankType.StreamFromDisk);
        }

        /// <summary>
        /// TryGetValue avoids the KeyNotFoundException the dictionary indexer would throw for an
        /// unknown name; a null name still throws ArgumentNullException.
        /// </summary>
        private Waveform GetWaveform(string waveformName)
        {
            Waveform waveform;
            if (!_waveforms.TryGetValue(waveformName, out waveform))
            {
                return null;
            }
            return waveform;
        }

        public sealed class Waveform : IDisposable
        {
            /// <summary>
            /// Null until Prepare runs and again after Dispose; every property below checks it and
            /// falls back to a default when it is absent.
            /// </summary>
            private SoundBuffer _soundBuffer;
            private WaveBank _waveBank;

            public string Name { get; internal set; }

            public string Path { get; internal set; }

            /// <summary>
            /// Like the other pass-through properties, a write made while no buffer exists is
            /// dropped and not reapplied after Prepare, so values must be set once the waveform is
            /// prepared.
            /// </summary>
            public int Frequency
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.Frequency;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.Frequency = value;
                    }
                }
            }

            public int Pan
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.Pan;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.Pan = value;
                    }
                }
            }

            public int Volume
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.Volume;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.Volume = value;
                    }
                }
            }

            public VolumeMode VolumeMode
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return VolumeMode.Absolute;
                    }
                    return _soundBuffer.VolumeMode;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.VolumeMode = value;
                    }
                }
            }

            public int VolumeNormal
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.VolumeNormal;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.VolumeNormal = value;
                    }
                }
            }

            public int VolumeLow
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.VolumeLow;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.VolumeLow = value;
                    }
                }
            }

            public int VolumeStep
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return 0;
                    }
                    return _soundBuffer.VolumeStep;
                }
                set
                {
                    if (_soundBuffer != null)
                    {
                        _soundBuffer.VolumeStep = value;
                    }
                }
            }

            public BufferPlayState State
            {
                get
                {
                    if (_soundBuffer == null)
                    {
                        return BufferPlayState.Stopped;
                    }
                    return _soundBuffer.State;
                }
            }

            public void Dispose()
            {
                if (_soundBuffer != null)
                {
                    _soundBuffer.Dispose();
                    _soundBuffer = null;
                }
            }

            internal Waveform(WaveBank waveBank)
            {
                _waveBank = waveBank;
            }

            /// <summary>
            /// Prepares on first use or after Dispose; if CreateSoundBuffer returns null, the call
            /// does nothing.
            /// </summary>
            public void Play(bool loop)
            {
                if (_soundBuffer == null)
                {
                    _waveBank.Prepare(this);
                }
                if (_soundBuffer != null)
                {
                    _soundBuffer.Play(loop);
                }
            }

            public void Pause()
            {
                if (_soundBuffer != null)
                {
                    _soundBuffer.Pause();
                }
            }

            public void Stop()
            {
                if (_soundBuffer != null)
                {
                    _soundBuffer.Stop();
                }
            }

            /// <summary>
            /// Disposes the old buffer before creating the new one so that repeated preparation
            /// does not pile up buffers. Settings such as Volume or Pan that were applied to the
            /// old buffer are lost, which is why Sound copies its volume settings after
            /// PrepareSound.
            /// </summary>
            internal void Prepare(IceAudioEngine audioEngine, bool streaming)
            {
                if (_soundBuffer != null)
                {
                    _soundBuffer.Dispose();
                    _soundBuffer = null;
                }
                _soundBuffer = audioEngine.CreateSoundBuffer(Path, streaming);
            }
        }
    }
}
