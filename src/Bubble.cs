/*
 * Holds one answer item under a bubble and raises onClick when tapped. Load moves an item under
 * it, sets whether it is correct and resets the tint to white; Wrong tints it red, Correct hides
 * the whole bubble, and LoadPosition returns it to where Awake found it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bubble : MonoBehaviour
{
    public UnityEvent onClick = new UnityEvent();
    GameObject item;
    bool isCorrect;
    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    void OnMouseDown()
    {
        onClick.Invoke();
    }

    public void Load(GameObject newItem, BubbleInteraction interaction, bool correct)
    {
        // The old answer is hidden unless another bubble has taken it since.
        if (item != null && item.transform.parent == transform)
        {
            item.SetActive(false);
        }
        item = newItem;
        item.transform.SetParent(transform);
        // A zero local position centres the item on the bubble.
        item.transform.localPosition = Vector3.zero;
        item.SetActive(true);
        isCorrect = correct;
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    public bool IsCorrect()
    {
        return isCorrect;
    }

    public void Correct()
    {
        gameObject.SetActive(false);
    }

    public void Wrong()
    {
        GetComponent<SpriteRenderer>().color = Color.red;
    }

    public void LoadPosition()
    {
        transform.localPosition = startPosition;
    }
}
