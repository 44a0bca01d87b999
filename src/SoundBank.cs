/*
 * Loads a bank of sounds from an XML file and looks them up by name. The constructor turns each
 * non-comment child of the SoundBank root into a Sound. Each child of that element becomes a
 * waveform reference naming a wave bank and a waveform. The references are resolved only when a
 * sound plays, through the IceAudioEngine passed in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Sollano.IceAudio
{
    public class SoundBank : IEnumerable<Sound>
    {
        private List<Sound> _sounds = new List<Sound>();
        private IceAudioEngine _audioEngine;

        public string Name { get; set; }

        public Sound this[string soundName]
        {
            get { return GetSound(soundName); }
        }

        internal SoundBank(IceAudioEngine audioEngine, string filename)
        {
            _audioEngine = audioEngine;

            XmlDocument dom = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities that the
            // file refers to.
            dom.XmlResolver = null;
            dom.Load(filename);
            XmlNode soundBankNode = dom.SelectSingleNode("SoundBank");

            // A file whose root element is not SoundBank yields an empty bank with a null Name.
            if (soundBankNode != null)
            {
                // Falls back to the file name when the Name attribute is absent.
                Name = XmlHelper.NodeAttributeToString(soundBankNode, "Name", filename);
                
                foreach (XmlNode soundNode in soundBankNode.ChildNodes)
                {
                    if (soundNode.NodeType == XmlNodeType.Comment)
                    {
                        continue;
                    }

                    Sound sound = new Sound(_audioEngine);
                    // Name is required: when the attribute is missing, the indexer returns null
                    // and this line throws.
                    sound.Name = soundNode.Attributes["Name"].Value;
                    // Defaults to Random. Setting it here builds a strategy while the sound has no
                    // waveforms yet, and Sound rebuilds it on the first Play.
                    sound.PlayModeType = XmlHelper.NodeAttributeToEnum(soundNode, "PlayModeType", PlayModeType.Random);

                    sound.Volume = XmlHelper.NodeAttributeToInt32(soundNode, "Volume", 0);
                    sound.VolumeRandomization = XmlHelper.NodeAttributeToInt32(soundNode, "VolumeRandomization", 0);

                    sound.Pitch = XmlHelper.NodeAttributeToSingle(soundNode, "Pitch", 0f);
                    sound.PitchRandomization = XmlHelper.NodeAttributeToSingle(soundNode, "PitchRandomization", 0f);

                    foreach (XmlNode waveform in soundNode.ChildNodes)
                    {
                        if (waveform.NodeType != XmlNodeType.Comment)
                        {
                            Sound.Waveform w = new Sound.Waveform();
                            // The WaveBank and Waveform attributes are required and are matched
                            // later against a loaded bank's Name and a waveform's name.
                            w.WaveBankName = waveform.Attributes["WaveBank"].Value;
                            w.WaveformName = waveform.Attributes["Waveform"].Value;
                            // Weight defaults to 100 when omitted.
                            w.Weight = XmlHelper.NodeAttributeToInt32(waveform, "Weight", 100);

                            sound.Add(w);
                        }
                    }

                    _sounds.Add(sound);
                }
            }
        }

        #region IEnumerable<Sound> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Sound>)this).GetEnumerator();
        }

        IEnumerator<Sound> IEnumerable<Sound>.GetEnumerator()
        {
            foreach (Sound sound in _sounds)
            {
                yield return sound;
            }
        }

        #endregion

        /// <summary>
        /// Linear, case-sensitive search; with duplicate names the first sound loaded wins, and an
        /// unknown name returns null.
        /// </summary>
        public Sound GetSound(string name)
        {
            foreach (Sound sound in _sounds)
            {
                if (sound.Name == name)
                {
                    return sound;
                }
            }
            return null;
        }

        public void PlaySound(string name)
        {
            PlaySound(name, false);
        }

        /// <summary>
        /// Returns the sound so callers can stop or pause it later; null means no sound has that
        /// name.
        /// </summary>
        public Sound PlaySound(string name, bool loop)
        {
            Sound s = GetSound(name);
            if (s != null)
            {
                s.Play(loop);
            }
            return s;
        }
    }
}
