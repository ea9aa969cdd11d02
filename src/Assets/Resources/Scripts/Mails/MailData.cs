/*
 * Wrapper matching the JSON object whose Mails list MailManager parses.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MailData 
{
    public List<Mail> Mails = new List<Mail>();
}
