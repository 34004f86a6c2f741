/*
 * Exposes the scene's PlayableDirector through a static instance set in Awake, so other scripts
 * can read its time, hold it and release it.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineManager : MonoBehaviour
{
    public static TimelineManager instance;
    public PlayableDirector playTimeLine;

    void Awake()
    {
        instance = this;
    }

    public double GetCurrentTime()
    {
        return playTimeLine.time;
    }

    public void Hold()
    {
        playTimeLine.Pause();
    }

    public void UnHold()
    {
        playTimeLine.Resume();
    }
}
