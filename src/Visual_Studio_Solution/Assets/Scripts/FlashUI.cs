/*
 * Shows a white flash: full opacity for 0.25 seconds, then a fade of one alpha unit per second.
 */
using UnityEngine;
using System.Collections;

public class FlashUI : MonoBehaviour
{
    public CanvasGroup WhiteFlashGroup;

    public void StartFlash()
    {
        // The coroutine is started by its name, so this string must match the Flashing method.
        StartCoroutine("Flashing");
    }

    IEnumerator Flashing()
    {
        WhiteFlashGroup.alpha = 1;
        bool dissolving = true;

        yield return new WaitForSeconds(0.25f);

        while(dissolving)
        {
            WhiteFlashGroup.alpha -= Time.deltaTime;

            if (WhiteFlashGroup.alpha <= 0)
                dissolving = false;

            yield return null;
        }

        // Sets alpha to exactly zero once the fade ends.
        WhiteFlashGroup.alpha = 0;
    }
}
