// Stand-in for the XNA Framework 3.1: XACT audio engine, sound and wave banks, cues and categories; plays silently.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        internal readonly Dictionary<string, float> volumes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

        // Opens the settings file the code names; a missing file throws.
        public AudioEngine(string settingsFile)
        {
            File.ReadAllBytes(FilePaths.Find(settingsFile));
        }

        public AudioCategory GetCategory(string name)
        {
            if (!volumes.ContainsKey(name))
                volumes[name] = 1f;
            return new AudioCategory(this, name);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            File.ReadAllBytes(FilePaths.Find(filename));
        }

        /// <summary>
        /// The name is ignored: each call gives a new silent cue, where XNA looks the cue up in the
        /// sound bank.
        /// </summary>
        public Cue GetCue(string name)
        {
            return new Cue();
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            File.ReadAllBytes(FilePaths.Find(nonStreamingWaveBankFilename));
        }
    }

    public sealed class Cue
    {
        bool played, stopped;
        long playedAt;

        internal Cue() { }

        public bool IsPreparing { get { return false; } }
        public bool IsPlaying { get { return played && !IsStopped; } }
        // The blank banks hold no sound: a played cue has finished by the next frame.
        public bool IsStopped { get { return stopped || (played && Game.FrameCount > playedAt); } }

        public void Play()
        {
            played = true;
            playedAt = Game.FrameCount;
        }

        /// <summary>
        /// Either option stops the cue at once; in XNA, AsAuthored lets the cue play its authored
        /// release.
        /// </summary>
        public void Stop(AudioStopOptions options)
        {
            stopped = true;
        }
    }

    public struct AudioCategory
    {
        readonly AudioEngine engine;

        internal AudioCategory(AudioEngine engine, string name)
        {
            this.engine = engine;
            Name = name;
        }

        public string Name { get; private set; }

        internal float Volume { get { return engine.volumes[Name]; } }

        public void SetVolume(float volume)
        {
            engine.volumes[Name] = volume;
        }
    }

    public enum AudioStopOptions { AsAuthored, Immediate }
}
