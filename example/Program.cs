/*
 * Builds a small quiz scene out of stub engine objects and plays it frame by frame in the console.
 * LoadScene clears the player loop and creates everything: two cameras with the second disabled, a
 * transition effect wired to both, a manager object holding a playing 10-second director with its
 * TimelineManager, MageManager and sounds, and a quiz of three bubbles. Main reads an effect name
 * from the first argument, with Cube as the default. It then runs 0.1-second frames until the
 * director reaches its duration and prints each view that differs from the last. Now and then it
 * asks which bubble to tap. The tests reuse LoadScene and Answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CameraTransitions;
using UnityEngine;
using UnityEngine.Playables;

public static class Program
{
    // Loads the scene that the scripts expect, as a Unity scene would hold it.
    public static void LoadScene(CameraTransitionEffects effect)
    {
        // Clearing drops objects and coroutines left by an earlier scene, which matters because
        // each test loads the scene anew.
        PlayerLoop.Clear();
        Camera camera1 = new GameObject("Camera 1").AddComponent<Camera>();
        Camera camera2 = new GameObject("Camera 2").AddComponent<Camera>();
        // Only camera 1 stays enabled, so Camera.main is camera 1 until a transition switches
        // them.
        camera2.enabled = false;
        new GameObject("Transition").AddComponent<CameraTransition>();
        CameraTransitionEffect transitionEffect = new GameObject("Effect").AddComponent<CameraTransitionEffect>();
        transitionEffect.camera1 = camera1;
        transitionEffect.camera2 = camera2;
        transitionEffect.transitionEffect = effect;

        GameObject manager = new GameObject("Manager");
        PlayableDirector director = manager.AddComponent<PlayableDirector>();
        director.duration = 10;
        // Playing from the start lets time grow 0.1 s a frame, so the 10 s duration takes 100
        // unheld frames.
        director.Play();
        manager.AddComponent<TimelineManager>().playTimeLine = director;
        MageManager mage = manager.AddComponent<MageManager>();
        mage.isPlayMode = true;
        mage.fade = new GameObject("Fade").AddComponent<CanvasGroup>();
        // MageManager copies this alpha in its Awake, on the first frame, as both ends of its
        // fade, so the screen starts clear.
        mage.fade.alpha = 0;
        // PlaySoundName finds a clip by exact name, so these names are the ones callers must pass.
        mage.sounds = new List<AudioClip> { Clip("Correct", 1), Clip("InCorrect", 1) };
        manager.AddComponent<AudioSource>();

        GameObject quiz = new GameObject("Quiz");
        BubbleInteraction interaction = quiz.AddComponent<BubbleInteraction>();
        interaction.startSecond = 2;
        interaction.startUnderSecond = 30;
        interaction.target = new GameObject("Target").transform;
        interaction.target.position = new Vector3(4, 0, 0);
        interaction.correct = new GameObject("Apple");
        interaction.wrongs = new[] { new GameObject("Pear"), new GameObject("Plum") };
        // Lengths alternate through 1 + i % 2: Voice 0 and Voice 2 last 1 s, Voice 1 and Voice 3
        // last 2 s.
        quiz.AddComponent<DescriptionVoiceOver>().voices = Enumerable.Range(0, 4).Select(i => Clip("Voice " + i, 1 + i % 2)).ToArray();
        quiz.AddComponent<AudioSource>();
        for (int i = 0; i < 3; i++)
        {
            GameObject bubble = new GameObject("Bubble " + i);
            bubble.transform.SetParent(quiz.transform);
            // Bubbles sit at x = -2, 0 and 2; each Bubble keeps this as its start position in
            // Awake.
            bubble.transform.localPosition = new Vector3(i * 2 - 2, 0, 0);
            bubble.AddComponent<SpriteRenderer>();
            bubble.AddComponent<Bubble>();
        }
    }

    public static GameObject Answer(Bubble bubble)
    {
        // GetComponentsInChildren also yields the bubble's own transform and deeper ones, hence
        // the parent check; gives null when no direct child is active.
        return bubble.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.parent == bubble.transform && t.gameObject.activeSelf)?.gameObject;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // At 44100 samples a second, 2 s gives 88200 samples, which AudioClip.length divides back
        // to 2.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static int Main(string[] args)
    {
        string name = args.Length > 0 ? args[0] : "Cube";
        // IsDefined matches names exactly, case included, so a misspelled name ends here with exit
        // code 1 instead of Enum.Parse throwing.
        if (!Enum.IsDefined(typeof(CameraTransitionEffects), name))
        {
            Console.WriteLine(name + " is not an effect; use one of " + string.Join(", ", Enum.GetNames<CameraTransitionEffects>()));
            return 1;
        }
        LoadScene(Enum.Parse<CameraTransitionEffects>(name));
        BubbleInteraction interaction = GameObject.FindObjectOfType<BubbleInteraction>();
        Bubble[] bubbles = interaction.GetComponentsInChildren<Bubble>();
        PlayableDirector director = GameObject.FindObjectOfType<PlayableDirector>();
        CanvasGroup fade = GameObject.FindObjectOfType<MageManager>().fade;
        string shown = "";
        for (int frame = 1; director.time < director.duration; frame++)
        {
            PlayerLoop.RunFrame(0.1f);
            Camera camera = Camera.main;
            string view = $"time {director.time:F1}  fade {fade.alpha:F1}  {camera.gameObject.name} size {camera.orthographicSize:F2} at {camera.transform.position}";
            for (int i = 0; i < bubbles.Length; i++)
            {
                if (bubbles[i].gameObject.activeSelf)
                {
                    view += $"  [{i}] {Answer(bubbles[i]).name}" + (bubbles[i].GetComponent<SpriteRenderer>().color == Color.red ? " (red)" : "");
                }
            }
            // Only changed views are printed, so idle frames stay silent.
            if (view != shown)
            {
                Console.WriteLine(shown = view);
            }
            // Asks every tenth frame, and only while the fade is fully clear and some bubble
            // shows; alpha reaches exactly 0 once the fade's Lerp factor clamps to 1.
            if (frame % 10 == 0 && fade.alpha == 0 && bubbles.Any(b => b.gameObject.activeSelf))
            {
                Console.WriteLine("tap a bubble (0-2):");
                string line = Console.ReadLine();
                // End of input ends the run with exit code 0.
                if (line == null)
                {
                    return 0;
                }
                // Text that is not a number, an index out of range or a hidden bubble is ignored
                // and the frames go on.
                if (int.TryParse(line, out int n) && n >= 0 && n < bubbles.Length && bubbles[n].gameObject.activeSelf)
                {
                    // This reaches Bubble.OnMouseDown, which raises onClick as a click would.
                    bubbles[n].SendMessage("OnMouseDown");
                }
            }
        }
        return 0;
    }
}
