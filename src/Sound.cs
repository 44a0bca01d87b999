/*
 * Represents a named sound made of several waveform references and plays one of them at a time.
 * Play either takes an explicit index or asks the SelectionStrategy that matches PlayModeType. The
 * chosen reference is resolved through IceAudioEngine into a WaveBank waveform, which becomes the
 * current wave. Volume settings are copied onto that wave when it starts, and State, Update, Stop,
 * Pause and Dispose act only on the current wave.
 */
using System.Collections;
using System.Collections.Generic;
using Sollano.Framework.Audio;

namespace Sollano.IceAudio
{
    public enum PlayModeType
    {
        Sequential,
        Random,
        RandomNoRepeat,
        Shuffle
    }

    public class Sound : IEnumerable<Sound.Waveform>, System.IDisposable
    {
        private List<Waveform> _waveforms = new List<Waveform>();
        private int _volume;

        private PlayModeType _playModeType;
        /// <summary>
        /// Built lazily, and rebuilt whenever the mode changes or the waveform count no longer
        /// matches its MaxElements.
        /// </summary>
        private SelectionStrategy _playModeStrategy;

        /// <summary>
        /// Null before the first Play, after Dispose, or when the last lookup found no matching
        /// bank or waveform.
        /// </summary>
        private WaveBank.Waveform _currentWave;
        private IceAudioEngine _audioEngine;

        public BufferPlayState State
        {
            get
            {
                if (_currentWave != null)
                {
                    return _currentWave.State;
                }
                return BufferPlayState.Stopped;
            }
        }

        public string Name { get; set; }

        public PlayModeType PlayModeType
        {
            get { return _playModeType; }
            // Rebuilding the strategy resets its position, so assigning the current value is
            // skipped and the sequence carries on.
            set
            {
                if (_playModeType != value)
                {
                    _playModeType = value;
                    InitializePlayModeStrategy();
                }
            }
        }

        public VolumeMode VolumeMode { get; set; }

        public int VolumeNormal { get; set; }

        public int VolumeLow { get; set; }

        public int VolumeStep { get; set; }

        public int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        public int VolumeRandomization { get; set; }

        public float Pitch { get; set; }

        public float PitchRandomization { get; set; }

        /// <summary>
        /// These defaults stay in effect unless changed later; SoundBank sets Volume but none of
        /// the other volume fields.
        /// </summary>
        internal Sound(IceAudioEngine audioEngine)
        {
            _audioEngine = audioEngine;

            VolumeMode = VolumeMode.Absolute;
            VolumeNormal = 0;
            VolumeLow = -4000;
            VolumeStep = 200;
        }

        public void Add(Waveform waveform)
        {
            _waveforms.Add(waveform);
        }

        #region IEnumerable<Waveform> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Waveform>)this).GetEnumerator();
        }

        IEnumerator<Waveform> IEnumerable<Waveform>.GetEnumerator()
        {
            foreach (Waveform waveform in _waveforms)
            {
                yield return waveform;
            }
        }

        #endregion

        public void Dispose()
        {
            if (_currentWave != null)
            {
                _currentWave.Dispose();
                _currentWave = null;
            }
        }


        /// <summary>
        /// Bypasses the play-mode strategy; an index outside the list throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public void Play(int waveformIndex, bool loop)
        {
            Play(_waveforms[waveformIndex], loop);
        }

        public void Play(bool loop)
        {
            Play(_waveforms[SelectNext()], loop);
        }

        /// <summary>
        /// Disposes the previous wave's buffer before preparing the next one, so each Sound keeps
        /// at most one buffer of its own. If the bank or waveform name is unknown, PrepareSound
        /// returns null and nothing plays.
        /// </summary>
        private void Play(Waveform waveform, bool loop)
        {
            if (_currentWave != null)
            {
                _currentWave.Dispose();
                _currentWave = null;
            }
            _currentWave = _audioEngine.PrepareSound(waveform);
            if (_currentWave != null)
            {
                _currentWave.Volume = Volume;
                _currentWave.VolumeMode = VolumeMode;
                _currentWave.VolumeNormal = VolumeNormal;
                _currentWave.VolumeLow = VolumeLow;
                _currentWave.VolumeStep = VolumeStep;

                _currentWave.Play(loop);
            }
        }

        /// <summary>
        /// Pushes the four volume-shaping settings to the current wave. Volume itself is not copied
        /// here, so a changed Volume reaches the buffer only on the next Play.
        /// </summary>
        public void Update()
        {
            if (_currentWave != null)
            {
                _currentWave.VolumeMode = VolumeMode;
                _currentWave.VolumeNormal = VolumeNormal;
                _currentWave.VolumeLow = VolumeLow;
                _currentWave.VolumeStep = VolumeStep;
            }
        }

        public void Stop()
        {
            if (_currentWave != null)
            {
                _currentWave.Stop();
            }
        }

        public void Pause()
        {
            if (_currentWave != null)
            {
                _currentWave.Pause();
            }
        }

        private int SelectNext()
        {
            ValidatePlayModeStrategy();
            return _playModeStrategy.Next();
        }

        /// <summary>
        /// The count check matters because SoundBank sets PlayModeType before adding any waveforms,
        /// which builds the first strategy with MaxElements -1. Once waveforms have been added,
        /// that strategy no longer matches and is rebuilt here, starting its sequence afresh.
        /// </summary>
        private void ValidatePlayModeStrategy()
        {
            if (_playModeStrategy == null)
            {
                InitializePlayModeStrategy();
            }
            if (_playModeStrategy != null && _playModeStrategy.MaxElements != _waveforms.Count - 1)
            {
                InitializePlayModeStrategy();
            }
        }

        /// <summary>
        /// MaxElements is the last valid index, count - 1; Sequential and any unlisted value fall
        /// through to the default branch.
        /// </summary>
        private void InitializePlayModeStrategy()
        {
            switch (_playModeType)
            {
                case PlayModeType.Random:
                    _playModeStrategy = new RandomSelection(_waveforms.Count - 1);
                    break;
                case PlayModeType.RandomNoRepeat:
                    _playModeStrategy = new RandomNoRepeatSelection(_waveforms.Count - 1);
                    break;
                case PlayModeType.Shuffle:
                    _playModeStrategy = new ShuffleSelection(_waveforms.Count - 1);
                    break;
                default:
                    _playModeStrategy = new SequentialSelection(_waveforms.Count - 1);
                    break;
            }
        }

        public class Waveform
        {
            public string WaveBankName { get; set; }
            public string WaveformName { get; set; }
            public int Weight { get; set; }
        }
    }
}
