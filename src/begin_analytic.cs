/// <summary>
/// Prefixes of the GameAnalytics design events; the caller appends the id or value (parts split by ':').
/// </summary>
public class begin_analytic
{
	/// <summary>
	/// Each prefix has two parts and a closing ':', so the appended text becomes the third part:
	/// ShopItem + 12 gives "Shop:Item:12". GameAnalytics accepts at most five parts in a design
	/// event id.
	/// </summary>
	public const string StartUP = "Start:Up:";
	public const string ShopMoney = "Shop:Money:";
	public const string ShopItem = "Shop:Item:";
	public const string SkillLearn = "Skill:Learn:";
	public const string TrickGet = "Trick:Get:";
	public const string TaskComplete = "Task:Complete:";
	public const string FaceReward = "Face:Reward:";
	public const string GirlMostPop = "Girl:MostPop:";
	public const string ComedyOpen = "Comedy:Open:";
	public const string CareerChoose = "Career:Choose:";
	/// <summary>
	/// These four share their first part, so GameAnalytics groups them under one "Achievement"
	/// node.
	/// </summary>
	public const string AchievementJob = "Achievement:Job:";
	public const string AchievementNaodongLevel = "Achievement:NaodongLevel:";
	public const string AchievementScore = "Achievement:Score:";
	public const string AchievementGeneration = "Achievement:Generation:";
	public const string EndIQ = "End:IQ:";
	public const string EndEQ = "End:EQ:";
	public const string EndStamination = "End:Stamination:";
	public const string EndMemory = "End:Memory:";
	public const string EndImagine = "End:Imagine:";
	public const string EndCharm = "End:Charm:";
}
