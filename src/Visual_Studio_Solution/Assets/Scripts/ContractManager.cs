/*
 * Owns the contract list and the one active contract. Start builds the contract buttons in
 * ComputerUI and shows those that are available, and every OnStatsChange checks availability
 * again. StartContract sets ActiveContract and tells StageManager to begin; FinishContract expects
 * that contract, marks it played, sends the result, CAA and level-up mails, raises the level and
 * clears it.
 */
using UnityEngine;

public class ContractManager : MonoBehaviour
{
    MailManager mailManager;
    PlayerStats playerStats;
    StageManager stageManager;
    TargetManager targetManager;

    public ComputerUI ComputerUI;
    public StudioUI StudioUI;
    public Contract[] Contracts;
    public Contract ActiveContract;

    public bool HasActiveContract
    {
        get
        {
            return ActiveContract != null;
        }
    }

    void Awake()
    {
        mailManager = GetComponent<MailManager>();
        playerStats = GetComponent<PlayerStats>();
        stageManager = GetComponent<StageManager>();
        targetManager = GetComponent<TargetManager>();
    }

    void OnEnable()
    {
        EventManager.OnStatsChange += CheckContracts;
    }

    void OnDisable()
    {
        EventManager.OnStatsChange -= CheckContracts;
    }

    void Start ()
    {
        ComputerUI.InitContracts(Contracts);
        CheckContracts();
    }

    public void CheckContracts()
    {

        for(int i = 0; i < Contracts.Length; i++)
        {
            // A contract is offered only if it has never been played and the player's level is at
            // least its PlayerLevel.
            ComputerUI.SetContractButton(Contracts[i].UniqueID, (!Contracts[i].HasBeenPlayed && playerStats.Level >= Contracts[i].PlayerLevel));
        }
    }

    /// <summary>
    /// Returns the first contract with that ID, or null when none matches.
    /// </summary>
    public Contract GetContract(int contractID)
    {
        for (int i = 0; i < Contracts.Length; i++)
        {
            if (Contracts[i].UniqueID == contractID)
                return Contracts[i];
        }

        return null;
    }

    public void StartContract(int contractID)
    {
        ActiveContract = GetContract(contractID);
        stageManager.StartContract();
    }

    public void FinishContract(float realismRating, float aestheticsRating, bool photoShowsNPC)
    {
        ActiveContract.HasBeenPlayed = true;

        // Success needs the photo to show the NPC and mistakes within the allowance, e.g. 2
        // allowed passes with 2 mistakes and fails with 3.
        if (photoShowsNPC && ActiveContract.MistakesAllowed >= ActiveContract.TotalMistakes())
        {
            mailManager.SendContractMail(ActiveContract, true, true);
        }
        else
        {
            mailManager.SendContractMail(ActiveContract, false, false);
        }

        mailManager.SendCAAMail(ActiveContract.UniqueID);

        // The level rises even after a failure, and level-up mails are sent for the new level.
        playerStats.IncreaseLevel();
        mailManager.SendLevelUpMails(playerStats.Level);

        ActiveContract = null;
    }
}
