using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The child of the current generation: round, stats and their per-round gains. A scene script of "Main"; its fields
/// are saved in the record (record_manager.save_data) and restored from it in Awake.
/// </summary>
[JsonObject(MemberSerialization.Fields)]
public class player_data : MonoBehaviour
{
	public static player_data Player_data_instance;

	// Rounds at which the game's systems open; the child ages 0.4 years a round, from birth in round 1.
	public static int end_round = 45;
	public static int skill_open_round = 4;
	public static int trick_tips_round = 5;
	public static int facefight_open_round = 5;
	public static int facereward_open_round = 6;
	public static int starshow_talk_round = 7;
	public static int pressure_open_round = 8;
	public static int emotion_open_round = 9;
	public static int shop_open_round = 10;
	public static int work_open_round = 12;
	public static int girl_open_round = 28;
	public static int start_youeryuan_round = 8;
	public static int start_xiaoxue_round = 16;
	public static int start_xiaoxuezhong_round = 23;
	public static int start_chuzhong_round = 31;
	public static int start_gaozhong_round = 38;

	public enum mood { normal, angry, care, Sad, disappoint, calm, Joy, yearn, excited, passion, fear, ill, loving }

	public int Round_current = 1;
	public int Generations = 1;
	public float age;
	public int sex;
	public string self_name = "";
	public string school = "";
	public int father_job = 1;
	public string father_name = "";
	public List<int> father_status = new List<int>();

	public int Money;
	public int Round_money;
	public float Wisdom;
	public float Potentiality = 40;
	public float Potential_max = 100;
	public float potentiality_round = 40;
	public float Iq, Eq, Imagination, Memory, Stamination;
	public float IQ_round = 1, EQ_round = 1, Imagination_round = 1, Memory_round = 1, Stamination_round = 1;
	public float Charm, Confidence, Face, Pressure, Parentdream;
	public int Shadow;
	public int Exp;
	public int math, chinese, english, Liberalarts, science;
	public int ideal;
	public int gaokaotype;

	public mood CurrentMood;
	[NonSerialized] public string[] moodStr = System.Enum.GetNames(typeof(mood)).Select(n => "Mood_" + n).ToArray();
	[NonSerialized] public string[] moodDetailStr = System.Enum.GetNames(typeof(mood)).Select(n => "MoodDetail_" + n).ToArray();
	public List<int> status = new List<int>();
	public Dictionary<int, int> FriendlistDictionary = new Dictionary<int, int>();

	public int naodong_level;
	public float naodong_add_value = 1;
	public int PotentialTime = 2;
	public int snacksTime = 2;
	public int plan_sort_index;
	public int lotteryCount;
	// Null while no ticket is held (the lottery tests it): properties, which the engine leaves null and the record keeps.
	public int[] lotteryNum { get; set; }
	public int[] lotteryRewardNum { get; set; }
	public bool lotteryBought;

	// The HUD objects register themselves here.
	[NonSerialized] public GameObject panel_parentdream_slider, panel_pressure_slider, panel_wisdom_text, panel_potential_text, panel_money_text, panel_face_text;

	void Awake()
	{
		Player_data_instance = this;
		record_data rec = record_manager.InstanceManagerRecord.CurrentRecord;
		// A new generation inherits the family's talents; a saved game (or the father's data) overrides below.
		Generations = rec.Generations;
		IQ_round += rec.family_IQ_round;
		EQ_round += rec.family_EQ_round;
		Imagination_round += rec.family_ImaginationRound;
		Memory_round += rec.family_MemoryRound;
		Stamination_round += rec.family_StaminationRound;
		foreach (int id in ReadXml.GetIDList("friend")) FriendlistDictionary[id] = 0;
		if (rec.Player != null) JsonSerializer.CreateDefault().Populate(rec.Player.CreateReader(), this);
		age = (Round_current - 1) * 0.4f;
	}

	/// <summary>A new week: the round advances and the per-round gains are added.</summary>
	public void week_data_add()
	{
		Round_current++;
		age = (Round_current - 1) * 0.4f;
		Iq += IQ_round;
		Eq += EQ_round;
		Imagination += Imagination_round;
		Memory += Memory_round;
		Stamination += Stamination_round;
		Potentiality = Mathf.Min(Potential_max, Potentiality + potentiality_round);
		Money += Round_money;
	}

	/// <summary>The school changes at the round each stage starts.</summary>
	public void change_school()
	{
		if (Round_current == start_youeryuan_round) school = ReadXml.GetString("Youeryuan");
		if (Round_current == start_xiaoxue_round) school = ReadXml.GetString("Xiaoxue");
		if (Round_current == start_chuzhong_round) school = ReadXml.GetString("Zhongxue");
		if (Round_current == start_gaozhong_round) school = ReadXml.GetString("Gaozhong");
	}

	/// <summary>A dug naodong tile's stat, times n: direct stats grow by the naodong level's bonus, round stats
	/// raise the per-round gain.</summary>
	public void add_player_value(naodong tile, int n)
	{
		float v = tile.value * n;
		switch (tile.valueType)
		{
			case NaodongValueType.Wisdom: Wisdom += v; break;
			case NaodongValueType.IQ: Iq += v * naodong_add_value; break;
			case NaodongValueType.EQ: Eq += v * naodong_add_value; break;
			case NaodongValueType.Imagination: Imagination += v * naodong_add_value; break;
			case NaodongValueType.Memory: Memory += v * naodong_add_value; break;
			case NaodongValueType.Stamination: Stamination += v * naodong_add_value; break;
			case NaodongValueType.RoundIQ: IQ_round += v; break;
			case NaodongValueType.RoundEQ: EQ_round += v; break;
			case NaodongValueType.RoundImagination: Imagination_round += v; break;
			case NaodongValueType.RoundMemory: Memory_round += v; break;
			case NaodongValueType.RoundStamination: Stamination_round += v; break;
		}
		MessageCenter.sendMessage("refresh_ui_data");
	}
}
