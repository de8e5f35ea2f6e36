using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// The save: the family across generations (name, generation, talents passed on, what was unlocked once) and the
/// current game (the managers' lists and the child's state).
/// </summary>
public class record_data
{
	public string Name = "";
	public int Generations = 1;
	public float family_IQ_round, family_EQ_round, family_ImaginationRound, family_MemoryRound, family_StaminationRound;
	public List<int> RecordcomedyInts = new List<int>();
	public Dictionary<int, bool> RecordTrickDictionary = new Dictionary<int, bool>();

	public List<int> LifeprocessList = new List<int>();
	public List<int> LearnedTrickList = new List<int>();
	public List<int> WorksList = new List<int>();
	public List<int> UnlockskillList = new List<int>();
	public List<int> LearnedskillList = new List<int>();
	public List<int> TaskList = new List<int>();
	public List<int> StoryeventList = new List<int>();
	public List<int> FacefightList = new List<int>();
	public List<int> BoughtList = new List<int>();
	public List<int> AlreadyIds = new List<int>();
	public Dictionary<int, int> GirlsDictionary = new Dictionary<int, int>();
	public int RewardTimes;
	/// <summary>The child's fields (player_data); only the father's at the start of a generation.</summary>
	public JObject Player;
}
