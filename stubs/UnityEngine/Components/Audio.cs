// Stand-in for UnityEngine's AudioClip and AudioSource (engine not available here): nothing is
// heard. A source plays its clip from Play until the clip's length (divided by pitch) has passed
// in game time, or until Stop; a looping source plays until Stop. Play and Stop write "audio start"
// and "audio stop" lines with the clip's name to the trace.
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip
    {
        public string name;
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;

        private bool playing;
        private float startTime;

        public bool isPlaying => playing && clip != null && (loop || (Time.time - startTime) * pitch < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            Trace.Write(string.Format(CultureInfo.InvariantCulture, "audio start {0} {1:0.00}s{2}", clip.name, clip.length / pitch, loop ? " loop" : ""));
        }

        public void Stop()
        {
            playing = false;
            Trace.Write("audio stop " + clip.name);
        }
    }
}
