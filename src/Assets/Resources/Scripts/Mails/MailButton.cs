/*
 * Shows one mail in the list; Init must run before the button calls SelectMail, which resets the
 * label's font style to Normal and asks ComputerUI to select the stored MailID.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailButton : MonoBehaviour 
{
    #region fields
    private ComputerUI computerUI;

    public int MailID;

    public Text ButtonText;

    public Button Button;
    #endregion

    #region methods
    public void Init(ComputerUI computerUI, int mailID, string buttonText)
    {
        this.computerUI = computerUI;

        MailID = mailID;

        ButtonText.text = buttonText;
    }

    /// <summary>
    /// called by the button component
    /// </summary>
    public void SelectMail()
    {
        ButtonText.fontStyle = FontStyle.Normal;

        computerUI.SelectMail(MailID);
    }
    #endregion
}
