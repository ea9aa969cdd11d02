/*
 * Plays the intro conversation with the dialogue system and loads the maingame scene when it ends;
 * a left click fast-forwards the text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;

public class IntroScreenControl : MonoBehaviour
{
    public UnityUIContinueButtonFastForward FastForward;

    void Start()
    {
        DialogueManager.StartConversation("Intro Monologue", transform);
    }

    public void OnConversationEnd()
    {
        // The name must match a scene in the build.
        SceneManager.LoadScene("maingame");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            FastForward.OnFastForward();
        }
    }
}
