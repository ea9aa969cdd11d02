/*
 * Serializable mail data: the text shown in the mailbox, fields that only some mail types use,
 * reward values, and flags for sending and collecting.
 */
using System;

[Serializable]
public class Mail
{
    public int UniqueID;

    public MailType MailType;

    //content:
    public string Sender;
    public string Title;
    public string Content;

    //contract mails
    public int ContractID;

    //caa mails
    public int RequiredRating;

    //levelup mails
    public int RequiredPlayerLevel;

    //rewards
    public int MoneyReward;
    public int SuspicionChange;
    public int ContentChange;

    public bool IsSuccessMail;
    /// <summary>
    /// When CanCollect is true and HasBeenCollected is false, ComputerUI shows the confirm button;
    /// CollectReward then sets HasBeenCollected.
    /// </summary>
    public bool CanCollect;
    public bool HasBeenCollected;

    /// <summary>
    /// Set by ComputerUI.SendMail when the mail's button is revealed.
    /// </summary>
    public bool HasBeenSent;

    public Mail()
    {

    }

    /// <summary>
    /// Does not set HasBeenSent or HasBeenCollected, so both start false.
    /// </summary>
    public Mail(int uniqueID, MailType mailType, string sender, string title, string content, int contractID, int requiredRating, int requiredLevel, int moneyReward, int suspicionChange, int contentChange, bool canCollect, bool isSuccess)
    {
        UniqueID = uniqueID;
        MailType = mailType;
        Sender = sender;
        Title = title;
        Content = content;
        ContractID = contractID;
        RequiredRating = requiredRating;
        RequiredPlayerLevel = requiredLevel;
        MoneyReward = moneyReward;
        SuspicionChange = suspicionChange;
        ContentChange = contentChange;
        CanCollect = canCollect;
        IsSuccessMail = isSuccess;
    }
}
