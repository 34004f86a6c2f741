/*
 * Runs the example scene under xUnit and checks the quiz, the fades, the sounds and the camera
 * transition, mostly by reading the console output. xUnit builds the class anew for each test, and
 * the constructor sends Console to a StringWriter, loads the scene with the Cube effect and finds
 * its parts. Frames then runs 0.1-second frames. Parallel runs are turned off because the player
 * loop, Time and Console are shared static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CameraTransitions;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    StringWriter output = new StringWriter();
    BubbleInteraction quiz;
    Bubble[] bubbles;
    PlayableDirector director;
    MageManager mage;
    CameraTransitionEffect effect;

    public JobTests()
    {
        Console.SetOut(output);
        Program.LoadScene(CameraTransitionEffects.Cube);
        quiz = GameObject.FindObjectOfType<BubbleInteraction>();
        bubbles = quiz.GetComponentsInChildren<Bubble>();
        director = GameObject.FindObjectOfType<PlayableDirector>();
        mage = GameObject.FindObjectOfType<MageManager>();
        effect = GameObject.FindObjectOfType<CameraTransitionEffect>();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(0.1f);
        }
    }

    void AssertAnswersOnceEach()
    {
        // Three shown bubbles must hold three distinct non-null answers, and exactly one bubble
        // may be marked correct, holding the quiz's correct item.
        Assert.Equal(3, bubbles.Where(b => b.gameObject.activeSelf).Select(Program.Answer).Distinct().Count(a => a != null));
        Assert.Equal(new[] { quiz.correct }, bubbles.Where(b => b.IsCorrect()).Select(Program.Answer));
    }

    Bubble Tap(bool correct)
    {
        // Throws when no bubble matches, for example once the correct bubble has been hidden.
        Bubble bubble = bubbles.First(b => b.IsCorrect() == correct);
        bubble.SendMessage("OnMouseDown");
        return bubble;
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 3)]
    public void QuizStartsOnTheTimeline(bool isCarot, int voice)
    {
        quiz.isCarot = isCarot;
        // After 4.5 s of frames the timeline is expected to be held at 2.5 s behind a faded-out
        // screen; five more frames clear the fade, and the last sound played is the chosen voice.
        Frames(45);
        Assert.Equal(2.5, director.time);
        Assert.Equal(1, mage.fade.alpha, 3);
        AssertAnswersOnceEach();
        Frames(5);
        Assert.Equal(0, mage.fade.alpha);
        Assert.EndsWith("plays Voice " + voice, output.ToString().Trim());
    }

    [Fact]
    public void NothingStartsOutOfPlayMode()
    {
        // Out of play mode the timeline is expected to run unheld: 40 frames of 0.1 s reach 4 s,
        // and no bubble shows.
        mage.isPlayMode = false;
        Frames(40);
        Assert.Equal(4, director.time, 3);
        Assert.DoesNotContain(bubbles, b => b.gameObject.activeSelf);
    }

    [Fact]
    public void WrongTapTintsAndReshuffles()
    {
        Frames(50);
        // A wrong tap is expected to tint red and play InCorrect at once, while a right tap in
        // that same moment leaves its bubble up and plays no Correct; 20 frames later the bubbles
        // are reshuffled and white, and time is still held.
        Bubble wrong = Tap(false);
        Assert.Equal(Color.red, wrong.GetComponent<SpriteRenderer>().color);
        Assert.Contains("plays InCorrect", output.ToString());
        Assert.True(Tap(true).gameObject.activeSelf);
        Assert.DoesNotContain("plays Correct", output.ToString());
        Frames(20);
        AssertAnswersOnceEach();
        Assert.All(bubbles, b => Assert.Equal(Color.white, b.GetComponent<SpriteRenderer>().color));
        Assert.Equal(2.5, director.time);
    }

    [Fact]
    public void RightTapPopsAndTimelineRunsOn()
    {
        Frames(50);
        // A right tap hides its bubble and plays Correct; after 40 more frames no bubble shows and
        // time is expected at 3.5 s.
        Assert.False(Tap(true).gameObject.activeSelf);
        Assert.Contains("plays Correct", output.ToString());
        Frames(40);
        Assert.DoesNotContain(bubbles, b => b.gameObject.activeSelf);
        Assert.Equal(3.5, director.time, 3);
    }

    [Fact]
    public void RewindReplaysQuiz()
    {
        Frames(50);
        Tap(true);
        Frames(40);
        // From 2 s ten frames simply run on to 3 s; from 1 s twenty frames stop at 2.5 s again, as
        // in the first run.
        director.time = 2;
        Frames(10);
        Assert.Equal(3, director.time, 3);
        director.time = 1;
        Frames(20);
        Assert.Equal(2.5, director.time);
    }

    string Transition()
    {
        // Clearing the buffer leaves only what the re-enable prints; toggling the object off and
        // on sends OnEnable to its behaviours, which are already awake.
        output.GetStringBuilder().Clear();
        effect.gameObject.SetActive(false);
        effect.gameObject.SetActive(true);
        return output.ToString().Trim();
    }

    [Fact]
    public void TransitionSwitchesToSecondCamera()
    {
        // Ten frames make 1 s; the line is printed but camera 1 is still main, and the tests
        // expect one more frame to end the 1 s wait and switch to camera 2.
        Frames(10);
        Assert.StartsWith("Cube from Camera 1 to Camera 2 in 1 s: ", output.ToString());
        Assert.Same(effect.camera1, Camera.main);
        Frames(1);
        Assert.Same(effect.camera2, Camera.main);
        Assert.StartsWith("Cube from Camera 1 to Camera 2 in 1 s: ", Transition());
    }

    [Fact]
    public void EffectParametersKeepTheirRules()
    {
        // One letter a parameter, in order: n number, i whole 5 to 9, j 6 or 7, a angle under 360,
        // b bool, m mode, V Vector2 other than (0, 0), C Color.
        string rules = "CrossZoom nn, Cube nnnn, Doom innn, FadeToColor nC, FadeToGrayscale n, Flash nnnnC, Flip m, Fold m, Glitch n, LinearBlur nj, " +
            "Mosaic Vb, PageCurl nnb, Pixelate n, Radial b, RandomGrid iin, SmoothCircle bnV, SmoothLine an, Valentine nC, WarpWave mn";
        // One frame wakes the effect, so the toggles below send it OnEnable.
        Frames(1);
        foreach (string[] entry in rules.Split(", ").Select(e => e.Split(' ')))
        {
            effect.transitionEffect = Enum.Parse<CameraTransitionEffects>(entry[0]);
            // Each effect is triggered 2000 times, so a rule must hold over many transitions and
            // not just one.
            for (int i = 0; i < 2000; i++)
            {
                // The printed line puts parameters after ": " joined by "; ", so these splits
                // recover them in order.
                string[] p = Transition().Split(": ")[1].Split("; ");
                Assert.Equal(entry[1].Length, p.Length);
                for (int k = 0; k < p.Length; k++)
                {
                    // For a Color, the first three printed numbers, r, g and b, are sorted high to
                    // low: the largest must be at least 0.5 and the middle one at most 0.5, so
                    // (0.9, 0.2, 0.4) sorts to 0.9, 0.4, 0.2 and passes.
                    Assert.True(entry[1][k] switch
                    {
                        'n' => float.TryParse(p[k], out _),
                        'i' => int.Parse(p[k]) is >= 5 and <= 9,
                        'j' => int.Parse(p[k]) is 6 or 7,
                        'a' => float.Parse(p[k]) is >= 0 and < 360,
                        'b' => p[k] is "True" or "False",
                        'm' => p[k] is "Horizontal" or "Vertical",
                        'V' => p[k].StartsWith("Vector2") && p[k] != "Vector2 { x = 0, y = 0 }",
                        _ => p[k].StartsWith("Color") && Regex.Matches(p[k], @"\d[\d.E-]*").Take(3).Select(m => float.Parse(m.Value)).OrderDescending().ToArray() is [>= 0.5f, <= 0.5f, _],
                    }, entry[0] + ": " + p[k]);
                }
            }
        }
    }
}
