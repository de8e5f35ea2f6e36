/// <summary>
/// Chat ids of the son's line after a girl reacts to a gift: unmoved, pleased, angry.
/// </summary>
public enum chatid_girl_happy
{
	wujing = 726001,
	happy = 726002,
	angry = 726003
}
