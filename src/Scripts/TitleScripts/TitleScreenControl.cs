/*
 * Animates the title-screen photo as a state machine run from Update, where Finished outranks
 * HasClicked, which outranks IsHovering, and idle drifting comes last. Idle drifts the photo
 * between WayPointOne and WayPointTwo, while hovering pulls it toward WayPointHover. A click sends
 * it through WayPointThree, WayPointFour's rotation and WayPointFive, then it pulses until a click
 * or three seconds load the intro scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class TitleScreenControl : MonoBehaviour
{
	public RectTransform PhotoTransform;

	public RectTransform WayPointOne;
	public RectTransform WayPointTwo;
	public RectTransform WayPointThree;
	public RectTransform WayPointFour;
	public RectTransform WayPointFive;
	public RectTransform WayPointHover;
	public RectTransform CurrentTarget;

	public bool HasClicked = false;
	public bool IsHovering = false;
	float WaitTime = 0.0f;
	bool Wait = false;
	public bool Finished = false;
	public bool PulsingUp = false;
	float pulseTime = 0.0f;

	private void Awake()
	{
		CurrentTarget = WayPointOne;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Finished)
		{
			if (PulsingUp)
			{
				// At 0.125 scale units per second, a half swing from 0.95 to 1.05 takes 0.1 /
				// 0.125 = 0.8 seconds.
				PhotoTransform.localScale = Vector2.MoveTowards(PhotoTransform.localScale, new Vector2(1.05f, 1.05f), 2.0f * 0.0625f * Time.deltaTime);
				
				if (Vector2.Distance(PhotoTransform.localScale, new Vector2(1.05f, 1.05f)) <= 0.001f)
				{
					PulsingUp = false;
				}
			}
			else
			{
				PhotoTransform.localScale = Vector2.MoveTowards(PhotoTransform.localScale, new Vector2(0.95f, 0.95f), 2.0f * 0.0625f * Time.deltaTime);

				if (Vector2.Distance(PhotoTransform.localScale, new Vector2(0.95f, 0.95f)) <= 0.001f)
				{
					PulsingUp = true;
				}
			}

			// pulseTime is stamped when WayPointFive is reached, so the scene loads three seconds
			// after arrival unless a click comes first.
			if (Time.time >= pulseTime + 3.0f)
			{
				StartNewGame();
			}
		}
		else if (HasClicked)
		{
			if (CurrentTarget == WayPointFour)
			{
				Quaternion rotation = PhotoTransform.rotation;

				// Turns each Euler component toward WayPointFour's at up to 720 degrees per second
				// instead of moving, and within 1 degree the target advances to WayPointFive.
				rotation.eulerAngles = Vector3.MoveTowards(PhotoTransform.rotation.eulerAngles, WayPointFour.rotation.eulerAngles, 2.0f * 360.0f * Time.deltaTime);
				
				PhotoTransform.rotation = rotation;

				if (Vector3.Distance(rotation.eulerAngles, WayPointFour.rotation.eulerAngles) <= 1.0f)
				{
					CurrentTarget = WayPointFive;
				}
			}
			else
			{
				// Clicked travel runs at 1080 units per second, eighteen times the idle speed of
				// 60.
				PhotoTransform.anchoredPosition = Vector2.MoveTowards(PhotoTransform.anchoredPosition, CurrentTarget.anchoredPosition, 2.0f * 540.0f * Time.deltaTime);
				
				if (Vector2.Distance(PhotoTransform.anchoredPosition, CurrentTarget.anchoredPosition) <= 0.125f)
				{
					if (CurrentTarget == WayPointThree)
					{
						CurrentTarget = WayPointFour;
					}
					else if (CurrentTarget == WayPointFour)
					{
						CurrentTarget = WayPointFive;
					}
					else
					{
						Finished = true;
						pulseTime = Time.time;
					}
				}
			}
		}
		else if (IsHovering)
		{
			PhotoTransform.anchoredPosition = Vector2.MoveTowards(PhotoTransform.anchoredPosition, WayPointHover.anchoredPosition, 360.0f * Time.deltaTime);
		}
		else
		{
			if (!HasClicked && !Wait)
			{
				PhotoTransform.anchoredPosition = Vector2.MoveTowards(PhotoTransform.anchoredPosition, CurrentTarget.anchoredPosition, 60.0f * Time.deltaTime);
				
				if (Vector2.Distance(PhotoTransform.anchoredPosition, CurrentTarget.anchoredPosition) <= 0.125f)
				{
					// Reaching WayPointOne arms a 1.75 second pause before the trip to
					// WayPointTwo, and the return to WayPointOne has no pause.
					if (CurrentTarget == WayPointOne)
					{
						CurrentTarget = WayPointTwo;
						Wait = true;
						WaitTime = Time.time + 1.75f;
					}
					else
					{
						CurrentTarget = WayPointOne;
					}
				}
			}

			if (Wait && WaitTime <= Time.time)
			{
				Wait = false;
			}
		}
	}

	public void OnClick()
	{
		if (!HasClicked)
		{
			HasClicked = true;
			CurrentTarget = WayPointThree;
		}

		if (Finished)
		{
			StartNewGame();
		}
	}
	
	public void OnHover()
	{
		if (!IsHovering)
		{
			IsHovering = true;
		}
	}
	
	public void StopHovering()
	{
		// After a click the photo stays on its scripted path, so leaving hover changes nothing.
		if (IsHovering && !HasClicked)
		{
			IsHovering = false;
			CurrentTarget = WayPointOne;
		}
	}
	
	public void StartNewGame()
	{
		SceneManager.LoadScene("intro");
	}

}
