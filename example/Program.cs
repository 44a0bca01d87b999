/*
 * Takes a wave bank file, a sound bank file, a sound name and an optional play count from the
 * command line, loads both banks into an IceAudioEngine built over a SoundEngine, and plays the
 * sound that many times. After each play it compares the engine's buffer count with the count
 * taken before the play. That tells a play that made a buffer apart from one that reached nothing,
 * and for a new buffer it prints that buffer's settings. Exit code 2 means too few arguments and 1
 * an unknown sound.
 */
using System;
using Sollano.Framework.Audio;
using Sollano.IceAudio;

namespace Sollano.IceAudio.Example
{
    /// <summary>
    /// Loads a wave bank and a sound bank, plays one sound a number of times and prints what the
    /// stand-in sound engine got on each play.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: WAVEBANK.xml SOUNDBANK.xml SOUNDNAME [TIMES]");
                return 2;
            }
            // int.Parse throws on a non-number; a count of zero or less skips the loop and leaves
            // sound null.
            int times = args.Length > 3 ? int.Parse(args[3]) : 1;

            SoundEngine soundEngine = new SoundEngine();
            IceAudioEngine audioEngine = new IceAudioEngine(soundEngine);
            audioEngine.LoadWaveBank(args[0]);
            SoundBank soundBank = audioEngine.LoadSoundBank(args[1]);

            Sound sound = null;
            for (int i = 0; i < times; i++)
            {
                // The engine's list only grows, so an unchanged count after the play means no
                // buffer was made for it.
                int made = soundEngine.Buffers.Count;
                sound = soundBank.PlaySound(args[2], false);
                if (sound == null)
                {
                    Console.Error.WriteLine("no such sound: " + args[2]);
                    return 1;
                }
                if (soundEngine.Buffers.Count == made)
                {
                    Console.WriteLine("play {0}: no waveform reached the device, state {1}", i + 1, sound.State);
                    continue;
                }
                // The newest buffer is the last one in the list.
                SoundBuffer buffer = soundEngine.Buffers[soundEngine.Buffers.Count - 1];
                Console.WriteLine("play {0}: {1} loop {2} volume {3} frequency {4}, state {5}",
                    i + 1, buffer.FileName, buffer.Looping, buffer.Volume, buffer.Frequency, sound.State);
            }
            // Only the sound from the last play is stopped; sound is still null when the count was
            // zero or less.
            if (sound != null)
            {
                sound.Stop();
                Console.WriteLine("stopped, state {0}", sound.State);
            }
            return 0;
        }
    }
}
