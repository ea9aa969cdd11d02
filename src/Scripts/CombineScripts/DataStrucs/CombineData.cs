/// <summary>
/// Shared enumerations for the game's categories and modes. Most begin with None, which as the zero
/// value is what an unset field holds, and CauseOfDeath, Setting and TimeOfDay also carry an All
/// member beside their specific values.
/// </summary>
public enum AudioClips
{
	BodyBagLoop,
	CameraShutter,
	MonsterOpenBag,
	Monster1,
	Monster2
}

public enum BodyPartRotation
{
	Around,
	LeftLeg,
	RightLeg,
	LeftArm,
	RightArm,
}

public enum CauseOfDeath
{
	None,
	All,
    Gun,
    Knife,
    Poison,
    Hanging,
    Drowning,
    Falling,
	Electrocution,
}

/// <summary>
/// Half sits between None and Fulfilled, so a condition can be partly met.
/// </summary>
public enum ConditionState
{
	None,
	Half,
	Fulfilled
}

public enum ConditionType
{
	None,
    CauseOfDeath,
    Setting,
    TimeOfDay,
    MinBlood,
    MaxBlood,
    BrokenBones,
    MinPropCount,
    PropLevel
}

public enum InputState
{
	None,
	CanInteract,
	MovingProp,
	MovingNPC,
	MovingCamera,
	TakingPhoto,
	PosingNPC,
	OpeningBodyBag
}

public enum MailType
{
    None,
	Contract,
	CAA,
	Other
}

public enum Progress
{
	None,
	IntroPlayed,
	BackstoryPlayed,
	ExitPlayed
} 

public enum PropType
{
	None,
	Backdrop,
	Placeable,
	Applyable,
	Camera,
	Light
}

public enum Setting
{
    None,
	All,
	Woods,
	Lake,
	Street,
	Home
}

public enum SubPropType
{
	None,
	Blood,
	Wound,
	Makeup
}

public enum TimeOfDay
{
    None,
    All,
	Morning,
	Day,
	Night
}
