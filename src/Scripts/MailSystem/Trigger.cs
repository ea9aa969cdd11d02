/*
 * Serializable data for one mail trigger: level gate, mail ID and two flags.
 */
using UnityEngine;

[System.Serializable]
public class Trigger
{
	public int UniqueID;
	public string Name;
	public string VarName;
	public int CheckOnLevel;
	public int MailIDToSend;
	public bool HasBeenFired;
	public bool HasBeenProcessed;
}
