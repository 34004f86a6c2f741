/*
 * Runs a timed choice quiz on top of a shared timeline. When the timeline reaches startTime in
 * play mode, it holds the timeline, eases the main camera toward a framed position and shows the
 * child Bubble objects, with one correct object and the wrong ones shuffled among them. Awake
 * collects the bubbles and loads their contents, and Start hides them and routes their clicks to
 * OnClick. A wrong pick plays a clip, fades and reshuffles; a correct pick plays a clip, hides the
 * bubbles and releases the timeline. isPlay stops the quiz from starting again until the timeline
 * is rewound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class BubbleInteraction : MonoBehaviour
{
    public int startSecond;
    public int startUnderSecond;
    Bubble[] bubbles;

    public GameObject correct;
    public GameObject[] wrongs;


    bool isActive = false;

    [HideInInspector]
    public PlayableDirector playTimeLine;
    double startTime;
    public Transform target;
    DescriptionVoiceOver voice;
    bool isPlay;
    bool isBusy;
    public float cameraSize = 7;
    public Vector2 offset = new Vector2(0, 1);
    bool isFade = true;
    Vector3 cameraTarget = Vector3.zero;
    public bool isCarot = true; 
    

    private void Awake()
    {
        voice = GetComponent<DescriptionVoiceOver>();
        bubbles = transform.GetComponentsInChildren<Bubble>();
        LoadBubles();
    }

    void Start()
    {
        // Dividing by 60.0 keeps the result fractional, so startSecond 12 with startUnderSecond 30
        // gives 12.5 seconds.
        startTime = startSecond + startUnderSecond / 60.0;
        for (int i = 0; i < bubbles.Length; i++)
        {
            bubbles[i].gameObject.SetActive(false);
            // Each lambda must capture its own copy of the index, because the loop variable would
            // read bubbles.Length after the loop ends.
            int id = i;
            bubbles[i].onClick.AddListener(() =>
            {
                OnClick(bubbles[id]);
            });
        }
    }

    void Update()
    {
        if (!isPlay && !isActive)
        {
            // The trigger is a 3-second window after startTime. isPlay is set even outside play
            // mode, so the trigger fires only once per pass through the window.
            if (TimelineManager.instance.GetCurrentTime() >= startTime && TimelineManager.instance.GetCurrentTime() < startTime + 3)
            {
                isPlay = true;
                if (MageManager.instance.isPlayMode)
                {
                    StartInteract();

                }


            }
        }

        if (isActive)
        {
            // Lerping by Time.deltaTime * 2 each frame closes about twice deltaTime of the
            // remaining gap, which gives an ease-out toward cameraSize and cameraTarget.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, cameraSize, Time.deltaTime * 2.0f);
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTarget, Time.deltaTime * 2.0f);
        }

        if (MageManager.instance.isPlayMode)
        {
            // isPlay clears only when the timeline is moved more than a second before startTime,
            // so scrubbing back lets the quiz run again.
            if (isPlay && TimelineManager.instance.GetCurrentTime() < startTime - 1)
            {
                isPlay = false;
            }
        }



    }

    void StartInteract()
    {
        if (!MageManager.instance.isPlayMode)
        {
            return;
        }
        StartCoroutine(StartInteractCoroutine());



    }
    IEnumerator StartInteractCoroutine()
    {


        // Update may notice the window up to 3 seconds late, so the timeline is snapped back to
        // exactly startTime before it is held.
        TimelineManager.instance.playTimeLine.time = startTime;
        yield return new WaitForEndOfFrame();

        TimelineManager.instance.Hold();

        transform.position = target.transform.position;

        yield return new WaitForSeconds(1);

        // The target keeps the camera's current position, pushes z to -100 and shifts x and y by
        // offset.
        cameraTarget = Camera.main.transform.position;
        cameraTarget.z = -100;
        cameraTarget.x += offset.x;
        cameraTarget.y += offset.y;
        isActive = true;
        // isFade starts true and nothing in this class changes it.
        if (isFade)
        {

            MageManager.instance.ScreenFadeOut(1);
            yield return new WaitForSeconds(1);
        }


        for (int i = 0; i < bubbles.Length; i++)
        {
            bubbles[i].gameObject.SetActive(true);
            bubbles[i].LoadPosition();
        }

        if (isFade)
            MageManager.instance.ScreenFadeIn(0.5f);

        // Voice clip 0 or 3 opens the quiz depending on isCarot; clip 2 is the wrong-answer line
        // and clip 1 is the correct one.
        if (isCarot)
            voice.PlayDescriptionVoice(0);
        else
            voice.PlayDescriptionVoice(3);
    }




    /// <summary>
    /// wrongs must hold at least one entry for every bubble but one, since each non-correct bubble
    /// takes a distinct wrong object.
    /// </summary>
    public void LoadBubles()
    {

        List<GameObject> list = new List<GameObject>();

        for (int i = 0; i < wrongs.Length; i++)
        {
            list.Add(wrongs[i]);
        }



        // The integer overload excludes its maximum, so every bubble index is equally likely to
        // hold the correct object.
        int trueIndex = UnityEngine.Random.Range(0, bubbles.Length);



        for (int i = 0; i < bubbles.Length; i++)
        {
            if (i == trueIndex)
            {
                bubbles[i].Load(correct, this, true);
            }
            else
            {
                // Removing each drawn entry means no wrong object appears on two bubbles.
                int id = Random.Range(0, list.Count);
                bubbles[i].Load(list[id], this, false);
                list.RemoveAt(id);
            }
        }

        list.Clear();

    }


    public void OnClick(Bubble b)
    {
        // isBusy ignores clicks while a feedback coroutine is running.
        if (isBusy)
        {
            return;
        }
        if (b.IsCorrect())
        {
            b.Correct();
            EndInteract();
        }
        else
        {
            b.Wrong();
            Wrong();
        }
    }


    void Wrong()
    {
        StartCoroutine(WrongCoroutine());
    }
    IEnumerator WrongCoroutine()
    {
        isBusy = true;
        MageManager.instance.PlaySoundName("InCorrect", false);
        // PlayDescriptionVoice returns a float, and the coroutine waits that long before fading.
        float time = voice.PlayDescriptionVoice(2);

        yield return new WaitForSeconds(time);
        MageManager.instance.ScreenFadeOut(0.5f);
        yield return new WaitForSeconds(0.5f);
        // Reshuffling happens while the screen is faded out.
        LoadBubles();
        isBusy = false;
        MageManager.instance.ScreenFadeIn(0.5f);

    }

    void EndInteract()
    {
        StartCoroutine(EndInteractCoroutine());
    }

    IEnumerator EndInteractCoroutine()
    {
        isBusy = true;
        MageManager.instance.PlaySoundName("Correct", false);

        float time = voice.PlayDescriptionVoice(1);


        yield return new WaitForSeconds(time);
        if (isFade)
        {

            MageManager.instance.ScreenFadeOut(1);
            yield return new WaitForSeconds(1);
        }
        // Clearing isActive stops the camera lerp in Update, and the camera stays where it was.
        isActive = false;


        for (int i = 0; i < bubbles.Length; i++)
        {
            bubbles[i].gameObject.SetActive(false);
        }
        isActive = false;
        isBusy = false;
        // isPlay stays true, so Update does not restart the quiz while the timeline is still
        // inside the start window.
        TimelineManager.instance.UnHold();

        if (isFade)
            MageManager.instance.ScreenFadeIn(0.5f);


    }






}
