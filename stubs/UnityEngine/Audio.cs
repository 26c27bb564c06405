// Stand-in for the Unity engine's audio (UnityEngine, UnityEngine.Audio): clips, sources that remember
// every clip they were asked to play, and mixers that keep their parameter values and groups. No sound is made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// <summary>A clip of the given name; also how a host makes the clips it hands to the game.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        internal readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>Host API (not Unity's): every clip this source started, by Play or PlayOneShot,
        /// oldest first.</summary>
        public IReadOnlyList<AudioClip> Played { get { return played; } }

        bool CanPlay()
        {
            if (enabled && gameObject.IsLive) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        /// <summary>Starts the clip from the beginning.</summary>
        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            played.Add(clip);
        }
        /// <summary>Plays a clip once over whatever is playing, without touching the source's clip.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            played.Add(clip);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        AudioMixer() { }

        /// <summary>Host API (not Unity's, where mixers are made in the editor): a mixer with groups
        /// given by their paths, e.g. "Master", "Master/Sound", "Master/Music".</summary>
        public static AudioMixer Create(string name, params string[] groupPaths)
        {
            var mixer = new AudioMixer { name = name };
            foreach (string path in groupPaths)
                mixer.groups.Add(new AudioMixerGroup(mixer, path));
            return mixer;
        }

        /// <summary>The groups whose path holds subPath as whole names in a row ("Sound" finds
        /// "Master/Sound" and the groups under it), in the order they were made.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            string[] wanted = (subPath ?? "").Split('/');
            return groups.Where(g =>
            {
                string[] parts = g.path.Split('/');
                for (int i = 0; i + wanted.Length <= parts.Length; i++)
                    if (wanted.Select((w, k) => parts[i + k] == w).All(x => x)) return true;
                return false;
            }).ToArray();
        }

        /// <summary>Sets an exposed parameter (volumes in dB, pitches...); the value is kept.</summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        /// <summary>The value last set for the parameter; false if none was set.</summary>
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        internal readonly string path;

        internal AudioMixerGroup(AudioMixer mixer, string path)
        {
            audioMixer = mixer;
            this.path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }

        public AudioMixer audioMixer { get; }
    }
}
