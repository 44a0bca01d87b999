/*
 * Checks how IceAudioEngine reads bank XML from files that TestBanks writes into a temporary
 * folder. It covers a wave bank's name, type and waveform count and its entry in the engine's
 * list, and the errors for a repeated waveform name or a type spelled in another case. It also
 * covers sound attributes, their defaults and skipped comments, the sound bank's fallback name,
 * and the XmlHelper attribute readers, which give the default for an absent attribute and throw on
 * a malformed one.
 */
using System;
using System.Linq;
using System.Xml;
using Xunit;

namespace Sollano.IceAudio.Tests
{
    public class BankLoadingTests
    {
        [Fact]
        public void LoadWaveBank_ReadsNameTypeAndWaveforms()
        {
            using (TestBanks banks = new TestBanks())
            {
                WaveBank waveBank = banks.LoadWaveBank("Steps", "StreamFromDisk", "A", "B");

                Assert.Equal("Steps", waveBank.Name);
                Assert.Equal(WaveBankType.StreamFromDisk, waveBank.Type);
                Assert.Equal(2, waveBank.Count);
                // Assert.Single returns the one listed bank, so Assert.Same proves the engine
                // holds exactly the instance it returned.
                Assert.Same(waveBank, Assert.Single(banks.AudioEngine.WaveBanks));
            }
        }

        [Fact]
        public void LoadWaveBank_DuplicateWaveformOrUnknownType_Throws()
        {
            using (TestBanks banks = new TestBanks())
            {
                string duplicate = banks.Write("dup.xml",
                    "<WaveBank name='W' type='LoadIntoMemory'><Waveform name='A' source='a.wav'/><Waveform name='A' source='b.wav'/></WaveBank>");
                // The type differs from LoadIntoMemory only in case, and the test expects that
                // spelling to be rejected.
                string unknownType = banks.Write("type.xml", "<WaveBank name='W' type='loadintomemory'/>");

                Assert.Throws<ArgumentException>(() => banks.AudioEngine.LoadWaveBank(duplicate));
                Assert.Throws<ArgumentException>(() => banks.AudioEngine.LoadWaveBank(unknownType));
            }
        }

        [Fact]
        public void LoadSoundBank_ReadsSoundsWithDefaultsAndSkipsComments()
        {
            using (TestBanks banks = new TestBanks())
            {
                // XML comments sit among the sounds and among the waveforms; the assertions below
                // find two sounds and one waveform, so comments are not read as entries.
                SoundBank soundBank = banks.LoadSoundBank(
                    "<SoundBank Name='Game'><!-- sounds -->" +
                    "<Sound Name='Shot' PlayModeType='Shuffle' Volume='-300' VolumeRandomization='50' Pitch='1.5' PitchRandomization='0.25'>" +
                    "<!-- waveforms --><Waveform WaveBank='W' Waveform='A' Weight='7'/></Sound>" +
                    "<Sound Name='Step'><Waveform WaveBank='W' Waveform='B'/></Sound></SoundBank>");

                Assert.Equal("Game", soundBank.Name);
                Assert.Equal(new[] { "Shot", "Step" }, soundBank.Select(s => s.Name));
                Sound shot = soundBank["Shot"];
                Assert.Equal(PlayModeType.Shuffle, shot.PlayModeType);
                Assert.Equal(-300, shot.Volume);
                Assert.Equal(50, shot.VolumeRandomization);
                Assert.Equal(1.5f, shot.Pitch);
                Assert.Equal(0.25f, shot.PitchRandomization);
                Sound.Waveform a = Assert.Single(shot);
                Assert.Equal(("W", "A", 7), (a.WaveBankName, a.WaveformName, a.Weight));

                Sound step = soundBank.GetSound("Step");
                // Step sets no attributes, so these are the defaults: Random play mode, volume 0
                // and weight 100.
                Assert.Equal(PlayModeType.Random, step.PlayModeType);
                Assert.Equal(0, step.Volume);
                Assert.Equal(100, Assert.Single(step).Weight);
                // GetSound gives null for an unknown name rather than throwing.
                Assert.Null(soundBank.GetSound("Missing"));
            }
        }

        [Fact]
        public void LoadSoundBank_WithoutName_TakesTheFileName()
        {
            using (TestBanks banks = new TestBanks())
            {
                string path = banks.Write("nameless.xml", "<SoundBank/>");

                // With no Name attribute the bank is named by the full path it was loaded from,
                // not just the file name.
                Assert.Equal(path, banks.AudioEngine.LoadSoundBank(path).Name);
            }
        }

        [Fact]
        public void XmlHelper_GivesDefaultWhenAbsentAndThrowsWhenMalformed()
        {
            XmlDocument dom = new XmlDocument();
            dom.LoadXml("<Sound Volume='loud' Pitch='x' PlayModeType='Loud'/>");
            XmlNode node = dom.DocumentElement;

            Assert.Equal(5, XmlHelper.NodeAttributeToInt32(node, "Absent", 5));
            Assert.Equal(2f, XmlHelper.NodeAttributeToSingle(node, "Absent", 2f));
            Assert.Equal("d", XmlHelper.NodeAttributeToString(node, "Absent", "d"));
            Assert.Equal(PlayModeType.Shuffle, XmlHelper.NodeAttributeToEnum(node, "Absent", PlayModeType.Shuffle));
            // A present but unparsable value throws instead of falling back: FormatException for
            // the numbers, ArgumentException for an enum name that matches no member.
            Assert.Throws<FormatException>(() => XmlHelper.NodeAttributeToInt32(node, "Volume", 0));
            Assert.Throws<FormatException>(() => XmlHelper.NodeAttributeToSingle(node, "Pitch", 0f));
            Assert.Throws<ArgumentException>(() => XmlHelper.NodeAttributeToEnum(node, "PlayModeType", PlayModeType.Random));
        }
    }
}
