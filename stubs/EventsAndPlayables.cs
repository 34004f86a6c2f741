// Stand-in for two of the Unity engine's modules, beside UnityEngine.cs: only the members that
// the scripts and the example call.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public double time;
        public double duration;
        bool playing;

        public void Play() => playing = true;

        public void Pause() => playing = false;

        public void Resume() => playing = true;

        void Update()
        {
            if (playing)
            {
                time = Math.Min(time + Time.deltaTime, duration);
                playing = time < duration;
            }
        }
    }
}
