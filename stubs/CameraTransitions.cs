// Stand-in for the Camera Transitions package, which no registry serves: it draws no effect. A
// transition prints one line with its effect, cameras, time and parameters, then switches cameras.
using System;
using System.Collections;
using UnityEngine;

namespace CameraTransitions;

public enum CameraTransitionEffects
{
    CrossZoom, Cube, Doom, FadeToColor, FadeToGrayscale, Flash, Flip, Fold, Glitch, LinearBlur,
    Mosaic, PageCurl, Pixelate, Radial, RandomGrid, SmoothCircle, SmoothLine, Valentine, WarpWave
}

public class CameraTransitionFlip
{
    public enum Modes { Horizontal, Vertical }
}

public class CameraTransitionFold
{
    public enum Modes { Horizontal, Vertical }
}

public class CameraTransitionWarpWave
{
    public enum Modes { Horizontal, Vertical }
}

public class CameraTransition : MonoBehaviour
{
    public float Time { get; set; } = 1;

    public void DoTransition(CameraTransitionEffects transition, Camera from, Camera to, float time, params object[] parameters)
    {
        Console.WriteLine(transition + " from " + from.gameObject.name + " to " + to.gameObject.name + " in " + time + " s: " + string.Join("; ", parameters));
        StartCoroutine(Switch(from, to, time));
    }

    IEnumerator Switch(Camera from, Camera to, float time)
    {
        yield return new WaitForSeconds(time);
        from.enabled = false;
        to.enabled = true;
    }
}
