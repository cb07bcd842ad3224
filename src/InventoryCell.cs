/*
 * Shows an inventory item's tooltip text when it is clicked and hides it about three seconds
 * later. A flag stops overlapping countdowns, and OnDisable resets both the flag and the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InventoryCell : MonoBehaviour
{
    public Button inventoryImageButton;
    public Text count;
    public Text buttonText;
    bool displayingTooltip = false;

    void Start ()
    {
        // The cell copies its parent's local scale, so cells created under a scaled parent match
        // it.
        Transform parent = transform.parent;
        if (parent)
        {
            gameObject.transform.localScale = parent.localScale;
        }
    }

    void Update ()
    {
    }

    public void OnItemClick ()
    {
        if (!displayingTooltip)
        {
            displayingTooltip = true;
            buttonText.gameObject.SetActive(true);
            StartCoroutine(DisappearCountdown());
        }
    }

    // Deactivating the cell halts the countdown, so the tooltip is put away here instead.
    void OnDisable ()
    {
        displayingTooltip = false;
        buttonText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts about three seconds of frame time, then hides the text if it still exists.
    /// </summary>
    IEnumerator DisappearCountdown()
    {
        float duration = 3.0f;
        float normalizedTime = duration;
        while (normalizedTime >= 0.0f)
        {
            yield return 0;
            normalizedTime -= Time.deltaTime;
        }
        if (buttonText && buttonText.gameObject)
        {
            buttonText.gameObject.SetActive(false);
            displayingTooltip = false;
        }
    }
}
