/*
 * Sends a trigger's mail once the trigger has been fired and the player's level has reached its
 * CheckOnLevel, re-checking on every stats change event. Both components are fetched from the same
 * GameObject.
 */
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
	PlayerStats playerStats;
	MailManager mailManager;

	public Trigger[] Triggers;

	private void Awake()
	{
		mailManager = GetComponent<MailManager>();
		playerStats = GetComponent<PlayerStats>();
	}

	private void OnEnable()
	{
		EventManager.OnStatsChange += CheckTriggers;
	}

	private void OnDisable()
	{
		EventManager.OnStatsChange -= CheckTriggers;
	}

	void CheckTriggers()
	{
		for (int i = 0; i < Triggers.Length; i++)
		{
			if (Triggers[i].HasBeenFired && !Triggers[i].HasBeenProcessed && playerStats.Level >= Triggers[i].CheckOnLevel)
			{
				mailManager.SendMail(Triggers[i].MailIDToSend);
				// Marking it processed stops the mail being sent again on later stats changes.
				Triggers[i].HasBeenProcessed = true;
			}
		}
	}

	public void FireTrigger()
	{
		// This only sets the flag; the mail waits for the next stats change to be checked.
		Triggers[0].HasBeenFired = true;
	}
}
