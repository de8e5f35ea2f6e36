/*
 * Loads each XML table listed in Rows through ReadXml and reads the listed columns from its sample
 * row. It then scans the game's C# sources for string-literal keys passed to ReadXml.GetString and
 * to the achievement calls, and looks each key up. Each Rows entry holds four strings in this
 * order: table name, row id, space-separated int columns, and space-separated string columns. The
 * last of these is empty for tables with no string columns read.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The XML tables under Resources/config, as ReadXml loads them.</summary>
public class DataTests : TestGame
{
	/// <summary>For each job's table, a row that src reads and the columns read from it, int columns first.</summary>
	static readonly string[][] Rows =
	{
		new[] { "week_data", "1", "skill_open task_open task_close event_groupid action_open action_para composition candidate redPacket lottery chat", "reward_type" },
		new[] { "lifeprocess", "3000", "Type sort consensus comic_type Wisdom Potentiality Pressure Parentdream Face IQ Eq Imagination Memory Stamination Charm Confidence IQ_round EQ_round imagination_round memory_round stamination_round remove_id1 remove_id2 max_round Trick Trick_rnd friend love", "Image Rank Name Desc comic" },
		new[] { "task", "1001", "type value_type value_para skill_Id duration lose_effect reward_effect open_effect", "name desc" },
		new[] { "skill", "8020001", "type end_type order need_exp need_wisdom value IQ EQ imagination memory stamination charm confidence unlock_skill reward_id task_open trick math chinese english Liberalarts science process learn_chat", "name desc unlock_suggest" },
		new[] { "trick", "8010001", "rank value maxround attack starshow_value starshow_learn starshow_charm starshow_weird starshow_shock IQ_round EQ_round imagination_round memory_round stamination_round", "name desc trick_dialogue origin" },
		new[] { "player_effect", "1001", "event unlock_activity close_activity exp wisdom potentiality pressure parentdream IQ EQ imagination memory stamination charm confidence cur_mood mail_id unlock_skill unlock_task unlock_work money", "" },
		new[] { "chat", "11001", "add_task effect next_id", "image loving_effect shake player graph text" },
		new[] { "naodong", "127", "type need_potentiality add_type add_value magic_type", "" },
		new[] { "naodong_type", "1", "comedyId", "guide desc" },
		new[] { "facefight", "1", "level hp face value1 value2 value3 value4 value5", "name head scene intro desc1 desc5" },
		new[] { "shop", "1", "money can_repeat process effect_id uncontain_skill chat_id type unlock_round close_round", "name desc icon uncontain_process" },
		new[] { "work", "1001", "posx posy money", "name desc need_potentiality type spine bg idle fire" },
		new[] { "faceReward", "1", "age needface weight effect_id process", "name desc agree_dialogue refuse_dialogue" },
		new[] { "girl", "1001", "hello_bad hello_good loving_para loving_type", "name head image_info desc peace_dialogue happy_dialogue bad_dialogue" },
		new[] { "review_question", "1", "need_1 need_2 need_3 need_4", "name reward" },
		new[] { "mail", "10011", "type", "name mail_title mail_text" },
		new[] { "ending", "1", "type rank contain_skill1 min_IQ min_score dialogue task1 pocket_money IQ_round", "name graph" },
		new[] { "university", "312", "score", "name" },
		new[] { "blinddate", "1001", "type need_status need_money IQ_round base_winrate", "name desc" },
		new[] { "comedy", "5003", "generation generation_max round_min round_max contain_id chat_id is_wegame_dlc love1001", "" },
		new[] { "activity", "1", "level type need_family close_week need_potentiality effectid open_effectid close_effectid", "name desc" },
		new[] { "dialogue", "1", "next", "desc" },
	};

	/// <summary>
	/// One test covers all tables, so it stops at the first table or key that fails and leaves the
	/// later ones unchecked.
	/// </summary>
	[Fact]
	public void EveryTableLoadsWithTheRowsAndColumnsSrcReads()
	{
		foreach (string[] r in Rows)
		{
			// The id is stored as text in Rows and parsed here, so a non-numeric id fails with a
			// FormatException before the table is read.
			XmlData row = ReadXml.GetData(r[0], int.Parse(r[1]));
			// The int values are thrown away. Only an exception raised while reading a column can
			// fail the test here.
			foreach (string col in r[2].Split(' ')) row.GetInt(col);
			// RemoveEmptyEntries is needed for rows such as "player_effect", whose string list is
			// "". Without it, Split would yield one empty name and GetString("") would be
			// asserted.
			foreach (string col in r[3].Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) Assert.NotNull(row.GetString(col));
		}
		// Only asks that at least one id comes back for these three arguments. The count and the
		// ids themselves are not checked.
		Assert.NotEmpty(ReadXml.GetIDList("composition_element", "type", "3"));
		// The sources are read from the src folder next to the resources root, searched
		// recursively. All the files are joined with newlines into one string, so the regexes
		// below see them as a single text.
		string src = string.Join("\n", Directory.GetFiles(Path.Combine(Engine.ResourcesRoot, "..", "src"), "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
		// Matches only calls whose first argument is a string literal. ReadXml.GetString ( "key"
		// yields key, while a key held in a variable or built by concatenation is not found.
		foreach (Match m in Regex.Matches(src, @"ReadXml\.GetString\s*\(\s*""([^""]+)"""))
			Assert.NotNull(ReadXml.GetString(m.Groups[1].Value));
		// Names used with either SetAchievement or GetAchievement are looked up. The result is
		// discarded, so only an exception from GetAchievement fails the test.
		foreach (Match m in Regex.Matches(src, @"(?:SetAchievement|GetAchievement)\s*\(\s*""([^""]+)"""))
			ReadXml.GetAchievement(m.Groups[1].Value);
	}
}
