/*
 * Loads the game's mails from a JSON text asset and decides which of them ComputerUI receives.
 * Awake fetches ContractManager from the same GameObject and fills the Mails array. Start then
 * hands that array to ComputerUI and sends the mail with ID 0. Each send method scans Mails for a
 * matching entry by type and ID or level. It may append text to that entry's Content, then passes
 * the entry's UniqueID to ComputerUI.SendMail.
 */
using UnityEngine;

public class MailManager : MonoBehaviour 
{
    #region fields
    private PlayerStats playerStats;
    private ContractManager contractManager;

    public Mail[] Mails;

    public ComputerUI ComputerUI;

    public TextAsset MailSource;
    #endregion

    #region methods
    /// <summary>
    /// Awake runs before Start, so Mails is already filled when Start passes it to
    /// ComputerUI.CreateMails; both components must sit on this GameObject.
    /// </summary>
    void Awake()
    {
        playerStats = GetComponent<PlayerStats>();

        contractManager = GetComponent<ContractManager>();

        ReadSource();
    }

    void Start()
    {
        ComputerUI.CreateMails(Mails);

        SendMail(0);
    }

    /// <summary>
    /// reads serialized mails from file into the mails array
    /// </summary>
    void ReadSource()
    {
        // The JSON text must be an object holding a Mails list, matching MailData; an empty list
        // gives an empty Mails array.
        MailData mailData = JsonUtility.FromJson<MailData>(MailSource.text);

        Mails = new Mail[mailData.Mails.Count];

        for (int i = 0; i < mailData.Mails.Count; i++)
        {
            // Each entry is rebuilt through the Mail constructor with these thirteen values in
            // this order; only they are carried into the array.
            Mails[i] = new Mail(mailData.Mails[i].UniqueID, mailData.Mails[i].MailType, mailData.Mails[i].Sender, mailData.Mails[i].Title, mailData.Mails[i].Content, mailData.Mails[i].ContractID, mailData.Mails[i].RequiredRating, mailData.Mails[i].RequiredPlayerLevel, mailData.Mails[i].MoneyReward, mailData.Mails[i].SuspicionChange, mailData.Mails[i].ContentChange, mailData.Mails[i].CanCollect, mailData.Mails[i].IsSuccessMail);
        }
    }

    /// <summary>
    /// Linear search returning the first mail with this UniqueID, or null when none matches, so
    /// callers must handle null.
    /// </summary>
    public Mail GetMail(int mailID)
    {
        for (int i = 0; i < Mails.Length; i++)
        {
            if(Mails[i].UniqueID == mailID)
            {
                return Mails[i];
            }
        }

        return null;
    }

    #region send mails
    /// <summary>
    /// Sends only the first Contract mail whose ContractID and IsSuccessMail both match; if none
    /// matches, nothing is sent.
    /// </summary>
    public void SendContractMail(Contract contract, bool wasSuccess, bool photoShowsNPC)
    {
        for (int i = 0; i < Mails.Length; i++) 
        {
            if(Mails[i].MailType == MailType.Contract)
            {
                if(Mails[i].ContractID == contract.UniqueID && Mails[i].IsSuccessMail == wasSuccess)
                {
                    string content = Mails[i].Content;

                    // Appends one line per condition, in the order of contract.Conditions; e.g.
                    // Setting at Half then MinBlood Fulfilled adds the "a little off" line, then
                    // the "So much blood" line. Condition types without a case add nothing.
                    if(photoShowsNPC)
                    {
                        for (int j = 0; j < contract.Conditions.Length; j++)
                        {
                            switch(contract.Conditions[j].ConditionType)
                            {
                                case ConditionType.Setting:

                                    if (contract.Conditions[j].ConditionState == ConditionState.Fulfilled) content += "\nEverything about the setting felt right.";
                                    else if (contract.Conditions[j].ConditionState == ConditionState.Half) content += "\nThe setting felt a little off.";
                                    else content += "\nThe setting was a joke, right?";

                                    break;

                                case ConditionType.CauseOfDeath:

                                    if (contract.Conditions[j].ConditionState == ConditionState.Fulfilled) content += "\nSweet kill, just what I was looking for!";
                                    else if (contract.Conditions[j].ConditionState == ConditionState.Half) content += "\nUhh, what exactly was the cause of death!";
                                    else content += "\nNot the cause of death I wanted...";

                                    break;

                                case ConditionType.TimeOfDay:

                                    // TimeOfDay has no Half branch, so a Half state gets the same
                                    // line as a failure.
                                    if (contract.Conditions[j].ConditionState == ConditionState.Fulfilled) content += "\nLooks like " + contract.TimeOfDay.ToString() + ", lovely!";
                                    else content += "\nThe job was supposed to be carried out at a certain time...";

                                    break;

                                case ConditionType.MinBlood:

                                    if (contract.Conditions[j].ConditionState == ConditionState.Fulfilled) content += "\nSo much blood, mmmmm!";
                                    else if (contract.Conditions[j].ConditionState == ConditionState.Half) content += "\nNot quite the amount of blood I was hoping for!";
                                    else content += "\nWhere's the goddamn blood?!";

                                    break;

                                case ConditionType.MaxBlood:

                                    if (contract.Conditions[j].ConditionState == ConditionState.Fulfilled) content += "\nEverything looks very clean. Perfection.";
                                    else if (contract.Conditions[j].ConditionState == ConditionState.Half) content += "\nA bit more blood than I asked for!";
                                    else content += "\nUgh, all that blood! I can barely look at it!";

                                    break;
                            }
                        }
                    }
                    else content += "\nAre you kidding me? This photo is no prove!";

                    // The extended text is written back into the array element, so GetMail returns
                    // it afterwards and a later call for this mail appends to it again.
                    Mails[i].Content = content;

                    ComputerUI.SendMail(Mails[i].UniqueID);

                    // Stops after the first match, so at most one mail is sent per call.
                    break;
                }
            }            
        }
    }

    /// <summary>
    /// Matches only mails of type Other, so a Contract or CAA mail with this ID is never sent from
    /// here.
    /// </summary>
    public void SendMail(int mailID)
    {
        for (int i = 0; i < Mails.Length; i++)
        {
            if(Mails[i].MailType == MailType.Other)
            {
                if(Mails[i].UniqueID == mailID)
                {
                    ComputerUI.SendMail(Mails[i].UniqueID);

                    break;
                }
            }
        }
    }

    public void SendCAAMail(int contractID)
    {
        for (int i = 0; i < Mails.Length; i++)
        {
            if(Mails[i].MailType == MailType.CAA)
            {
                if(Mails[i].ContractID == contractID)
                {
                    string content = Mails[i].Content;

                    Contract contract = contractManager.GetContract(contractID);

                    // The rating is appended straight after the stored text with a percent sign,
                    // e.g. 85 gives "...85%".
                    content += contract.TotalCAARating + "%";

                    // Each hint is independent; e.g. 8 props and a blood amount of 5 add both the
                    // "too few props" and the "too much blood" lines.
                    if (contract.TotalPropCount <= 10) content += "\nDon't use too few props!";

                    if (contract.TotalPropVarietyCount <= 10) content += "\nTry to use a variety of props!";

                    if (contract.TotalOverusedProps != 0) content += "\nDon't use the same prop too often!";

                    if (contract.TotalBloodAmount >= 5) content += "\nToo much blood looks tasteless by the way.";

                    Mails[i].Content = content;

                    ComputerUI.SendMail(Mails[i].UniqueID);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// There is no break and no record of earlier sends, so each call passes every Other mail with
    /// RequiredPlayerLevel at or below playerLevel to ComputerUI; e.g. level 3 sends those
    /// requiring levels 0 to 3.
    /// </summary>
    public void SendLevelUpMails(int playerLevel)
    {
        for (int i = 0; i < Mails.Length; i++)
        {
            if(Mails[i].MailType == MailType.Other)
            {
                if(playerLevel >= Mails[i].RequiredPlayerLevel)
                {
                    ComputerUI.SendMail(Mails[i].UniqueID);
                }
            }
        }
    }
    #endregion
    #endregion
}
