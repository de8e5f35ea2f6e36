/*
 * Checks UI.GetText on a panel with three Text children. Each child is keyed by the name segment
 * after its first underscore. The child turned inactive is still included, and the name with no
 * underscore is left out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests : TestGame
{
	[Fact]
	public void GetTextKeysTextsByTheNamePartAfterTheFirstUnderscore()
	{
		var root = new GameObject("Panel");
		foreach (string n in new[] { "Label_title", "Label_a_b", "plain" })
		{
			var child = new GameObject(n);
			child.AddComponent<Text>();
			child.transform.SetParent(root.transform);
		}
		root.transform.Find("Label_title").gameObject.SetActive(false);
		Dictionary<string, Text> texts = UI.GetText(root.transform);
		Assert.Equal(new[] { "title", "a" }, texts.Keys);
		// "Label_a_b" gives the key "a", so the key ends at the second underscore and the entry
		// still holds the whole child.
		Assert.Equal("Label_a_b", texts["a"].name);
	}
}
