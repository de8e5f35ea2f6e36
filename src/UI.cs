/*
 * Builds lookup tables of the Text or Image components under a transform, inactive ones included.
 * Each is keyed by the part of its object's name after the first underscore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UI {
	public static Dictionary<string,Text> GetText(Transform transform) {
		Dictionary<string,Text> dic = new Dictionary<string,Text> ();
		Text[] texts = transform.GetComponentsInChildren<Text> (true);

        foreach(Text t in texts) {
            if (t.name.Split('_').Length <= 1) continue;
            string[] nameParts = t.name.Split('_');       //格式｛Label_***｝ 用于存储到字典时使用键。截取后缀用作引用标示
            // Only the second segment becomes the key, so both "Label_Score" and "Label_Score_Big"
            // map to "Score". Two objects with the same key make Dictionary.Add throw
            // ArgumentException.
            dic.Add(nameParts[1],t);
		}
		return dic;
	}

	public static Dictionary<string,Image> GetImage(Transform transform) {
		Dictionary<string,Image> dic = new Dictionary<string,Image> ();
		Image[] images = transform.GetComponentsInChildren<Image> (true);

        foreach(Image i in images) {
            //只保留"_"分割的第二个字符串。 用作代码中引用
            if (i.name.Split('_').Length <= 1) continue;
            string[] nameParts = i.name.Split('_');       //格式｛Label_***｝ 用于存储到字典时使用键。截取后缀用作引用标示
            
            dic.Add(nameParts[1],i);
		}
		return dic;
	}
}
