/*
 * Plays a camera transition from camera1 to camera2 each time the component is enabled, through a
 * CameraTransition found in the scene at Awake. Transition builds a positional list of parameters
 * for the selected effect, most of them random within fixed ranges, and passes it as an object
 * array to DoTransition along with that transition's own Time. The order and runtime type of each
 * value follow the case for that effect, and NiceColor supplies random tints.
 */
using System.Collections.Generic;
using UnityEngine;
using CameraTransitions;

public class CameraTransitionEffect : MonoBehaviour
{
    public Camera camera1;
    public Camera camera2;
    public CameraTransitions.CameraTransitionEffects transitionEffect;
    CameraTransition cameraTransition;


    void Awake()
    {
        // The lookup runs once and is cached, so a CameraTransition must already be active in the
        // scene when this object wakes.
        cameraTransition = GameObject.FindObjectOfType<CameraTransition>();
    }

    void OnEnable()
    {
        // Transition runs on every enable, not only the first.
        Transition();
    }

    void Update()
    {

    }




    public void Transition()
    {

        // The values are read by position, so both the order and the boxed type (int, float, bool,
        // Color, Vector2, enum) matter in each case.
        List<object> values = new List<object>();
        switch (transitionEffect)
        {
            case CameraTransitions.CameraTransitionEffects.CrossZoom:
                values.Add(Random.Range(0.3f, 0.6f));
                values.Add(20.0f);
                break;
            case CameraTransitions.CameraTransitionEffects.Cube:
                values.Add(Random.Range(0.5f, 0.9f));
                values.Add(Random.Range(0f, 0.8f));
                values.Add(Random.Range(0.2f, 0.6f));
                values.Add(Random.Range(0f, 4f));
                break;
            case CameraTransitions.CameraTransitionEffects.Doom:
                // The int overload excludes its maximum, so this gives an int from 5 to 9. The
                // float calls next to it include their maximum.
                values.Add(Random.Range(5, 10));
                values.Add(Random.Range(1f, 5f));
                values.Add(Random.Range(0f, 0.25f));
                values.Add(Random.Range(0.5f, 3f));
                break;
            case CameraTransitions.CameraTransitionEffects.FadeToColor:
                values.Add(Random.Range(0.2f, 0.4f));
                values.Add(NiceColor());
                break;
            case CameraTransitions.CameraTransitionEffects.FadeToGrayscale:
                values.Add(Random.Range(0.2f, 0.6f));
                break;
            case CameraTransitions.CameraTransitionEffects.Flash:
                values.Add(Random.Range(0.2f, 0.4f));
                values.Add(Random.Range(2f, 4f));
                values.Add(Random.Range(0.4f, 0.6f));
                values.Add(Random.Range(2f, 4f));
                values.Add(NiceColor());
                break;
            case CameraTransitions.CameraTransitionEffects.Flip:
                values.Add((Random.value > 0.5f) ? CameraTransitions.CameraTransitionFlip.Modes.Horizontal : CameraTransitions.CameraTransitionFlip.Modes.Vertical);
                break;
            case CameraTransitions.CameraTransitionEffects.Fold:
                values.Add((Random.value > 0.5f) ? CameraTransitions.CameraTransitionFold.Modes.Horizontal : CameraTransitions.CameraTransitionFold.Modes.Vertical);
                break;
            case CameraTransitions.CameraTransitionEffects.Glitch:
                values.Add(Random.Range(0.3f, 0.6f));
                break;
            case CameraTransitions.CameraTransitionEffects.LinearBlur:
                values.Add(Random.Range(0.1f, 0.25f));
                // This yields the int 6 or 7.
                values.Add(Random.Range(6, 8));
                break;
            case CameraTransitions.CameraTransitionEffects.Mosaic:
                Vector2 direction = Vector2.zero;
                // Each flooring gives a whole number from -2 to 1, or 2 at the exact maximum. A
                // draw of (0,0) is redrawn, so (0,-1) is kept and the result always has some
                // direction.
                while (direction == Vector2.zero)
                {
                    direction = new Vector2(Mathf.Floor(Random.Range(-2f, 2f)), Mathf.Floor(Random.Range(-2f, 2f)));
                }
                values.Add(direction);
                values.Add(Random.value > 0.5f);
                break;
            case CameraTransitions.CameraTransitionEffects.PageCurl:
                values.Add(Random.Range(0.0f, 90.0f));
                values.Add(Random.Range(0.1f, 0.5f));
                // The third PageCurl value is always true.
                values.Add(true);
                break;
            case CameraTransitions.CameraTransitionEffects.Pixelate:
                values.Add(Random.Range(5f, 100f));
                break;
            case CameraTransitions.CameraTransitionEffects.Radial:
                values.Add(Random.value > 0.5f);
                break;
            case CameraTransitions.CameraTransitionEffects.RandomGrid:
                values.Add(Random.Range(5, 10));
                values.Add(Random.Range(5, 10));
                values.Add(Random.Range(0.25f, 0.75f));
                break;
            case CameraTransitions.CameraTransitionEffects.SmoothCircle:
                values.Add(Random.value > 0.5f);
                values.Add(Random.Range(0.1f, 0.4f));
                // x and y share one draw, so the centre lies on the diagonal.
                values.Add(Vector2.one * Random.Range(0.4f, 0.6f));
                break;
            case CameraTransitions.CameraTransitionEffects.SmoothLine:
                values.Add(Random.Range(0f, 359.9f));
                values.Add(Random.Range(0.1f, 0.4f));
                break;
            case CameraTransitions.CameraTransitionEffects.Valentine:
                values.Add(Random.Range(10f, 50f));
                values.Add(NiceColor());
                break;
            case CameraTransitions.CameraTransitionEffects.WarpWave:
                values.Add((Random.value > 0.5f) ? CameraTransitions.CameraTransitionWarpWave.Modes.Horizontal : CameraTransitions.CameraTransitionWarpWave.Modes.Vertical);
                values.Add(Random.Range(0.1f, 2.0f));
                break;
        }

        // An effect with no case here gets an empty array.
        cameraTransition.DoTransition(transitionEffect, camera1, camera2, cameraTransition.Time, values.ToArray());
    }


    Color NiceColor()
    {
        // Red is chosen when the first draw exceeds 0.33, about two thirds of the time; otherwise
        // green and blue split the rest about evenly.
        Color baseColor = Random.value > 0.33f ? Color.red : Random.value > 0.5f ? Color.green : Color.blue;
        // Averaging each channel with a random value puts the base channel in 0.5 to 1 and the
        // others in 0 to 0.5. For example, a red base with a draw of 0.4 gives r = 0.7.
        return new Color((Random.value + baseColor.r) * 0.5f, (Random.value + baseColor.g) * 0.5f, (Random.value + baseColor.b) * 0.5f);
    }









}
