/*
 * Contract list entry: Init fills in the target name, payment, objectives and image, and a click
 * hands ContractID to ComputerUI.StartContract.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractButton : MonoBehaviour
{
    ComputerUI computerUI;
    public Button Button;
    public int ContractID;
    public Text TargetNameText;
    public Text PaymentText;
    public Text ConditionsText;
    public Image TargetImage;

    void Awake()
    {
        // Takes the Button from the same object, replacing any value set in the inspector.
        Button = GetComponent<Button>();
    }

    public void Init(ComputerUI computerUI, Contract contract, Target target)
    {
        this.computerUI = computerUI;
        ContractID = contract.UniqueID;
        TargetNameText.text = target.Name;
        PaymentText.text = "$" + contract.Payment.ToString();
        ConditionsText.text = "Objectives\n";

        // Puts one objective per line with no newline after the last, e.g. two objectives give
        // "Objectives\nA\nB".
        for (int i = 0; i < contract.Conditions.Length; i++)
        {
            ConditionsText.text += contract.Conditions[i].Description;

            if(i + 1 < contract.Conditions.Length)
                ConditionsText.text += "\n";
        }

        TargetImage.sprite = target.ButtonSprite;
    }

    public void SelectContract()
    {
        computerUI.StartContract(ContractID);
    }
}
