/*
 * Loads the designer's XML tables from Resources text assets into static dictionaries and answers
 * lookups from them. Loading reads each table named in DEF.XmlPath into an XmlList keyed by each
 * row's id attribute. Each row is an XmlData that maps child element names to their inner text.
 * Loading then fills the UI string table and the achievement table. GetData and GetList load on
 * first use, but GetString and GetAchievement read their dictionaries directly, so Loading must
 * have run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Xml;


//一个数据，主要对应一个xml表格中的一个条目
public struct XmlData{
	/// <summary>
	/// The dictionary is kept as given; copies of this struct hold the same dictionary reference,
	/// so LoadOne can fill a row after constructing it.
	/// </summary>
	public XmlData(Dictionary<string,string> nodes){
		value = nodes;
	}
	//只用来存数据不用判断 所以这里的get per方法都可以用自动属性，看起来方便省事=v=
	//数据存储
	public Dictionary<string,string> value {get; private set;}

	//下面是每个数据类型取出时的get方法
	public int GetInt(string name){
		// Parses with the current culture and throws if the column is missing or is not an
		// integer.
		return int.Parse(value[name]);
	}
	public string GetString(string name){
		return value[name];
	}
	public float GetFloat(string name){
		// The invariant culture makes text such as 1.5 parse the same whatever the system locale,
		// which might otherwise expect a comma.
		return float.Parse(value[name], System.Globalization.CultureInfo.InvariantCulture);
	}
}

//一个表格数据，主要存储一个xml文件对应的数据
public struct XmlList{
	public XmlList(Dictionary<int,XmlData> list){
		value = list;
	}
	//同xmldata,这里也是数据
	public Dictionary<int,XmlData> value {get; private set;}
	public XmlData Get(int id){//这里就是xml运行时取数据的方法
		return value [id];
	}
}

//为策划读的xml表格数据
public class ReadXml :MonoBehaviour{
	//读取的表和读取的数据
	static Dictionary<string,XmlList> AllXml;
	static Dictionary<string,string> StringXml;//静态数据系统需要读取的字符串
	static Dictionary<string,int> AchievementXml;

	//读取xml表格，保证一个unity实例只读取一次
	public static void Loading()
	{
		// Once AllXml exists every table counts as loaded, so later calls return at once.
		if (AllXml != null) {
			return;
		}
		AllXml = new Dictionary<string,XmlList> ();
		for (int i = 0; i < DEF.XmlPath.Length; i++) {
			// Add throws if DEF.XmlPath lists the same path twice.
			AllXml.Add (DEF.XmlPath [i], LoadOne (DEF.XmlPath[i]));
		}
		LoadString ();
		LoadAchievement ();
	}
		
	static XmlList LoadOne(string fileName)
	{
		// The leading slash joins the table name onto PathUtil.configPath inside LoadXmlList.
		XmlDocument xmlDoc = LoadXmlList("/"+fileName);
		//按照表的格式读取，即如下： <root>。。。。。。</root>
		XmlNode root = xmlDoc.SelectSingleNode ("root");

		XmlList xmlList = new XmlList (new Dictionary<int,XmlData> ());
		foreach (XmlElement xmlElem in root) {
			XmlData xmlData = new XmlData (new Dictionary<string,string> ());

			foreach (XmlNode xmlNode in xmlElem) {
				// A row with two child elements of the same name throws here.
				xmlData.value.Add (xmlNode.Name, xmlNode.InnerText);
			}
			// A missing or non-numeric id attribute makes int.Parse throw, and a repeated id makes
			// Add throw.
			xmlList.value.Add (int.Parse (xmlElem.GetAttribute ("id")), xmlData);
		}
		return xmlList;
	}

	static void LoadString(){
		XmlDocument xmlDoc = LoadXmlList("/StringUI");
		XmlNode root = xmlDoc.SelectSingleNode ("root");

		StringXml = new Dictionary<string,string> ();
		foreach (XmlElement xmlElem in root) {
			string Name = string.Empty;
			string text = string.Empty;
			foreach (XmlNode xmlNode in xmlElem) {
				if (xmlNode.Name == "name") {
					Name = xmlNode.InnerText;
				} else if (xmlNode.Name == "string") {
					text = xmlNode.InnerText;
					// Turns a literal backslash followed by n typed in the table into a real line
					// break.
					text = text.Replace ("\\n", "\n");
				}
			}
			// A repeated name across rows throws in Add.
			StringXml.Add (Name, text);
		}
	}

	static void LoadAchievement(){
		XmlDocument xmlDoc = LoadXmlList("/Achievement");
		XmlNode root = xmlDoc.SelectSingleNode ("root");

		AchievementXml = new Dictionary<string,int> ();
		foreach (XmlElement xmlElem in root) {
			string Name = string.Empty;
			int value = 0;
			foreach (XmlNode xmlNode in xmlElem) {
				if (xmlNode.Name == "key_name") {
					Name = xmlNode.InnerText;
				} else if (xmlNode.Name == "value") {
					// A row without a value element is stored with 0.
					value = int.Parse(xmlNode.InnerText);
				}
			}
			AchievementXml.Add (Name, value);
		}
	}

	//根据下面的编号查询xml表格methods==============================
	public static XmlData GetData(string fileName,int id)
	{
		if (AllXml == null) {
			Loading ();
		}
		// Throws KeyNotFoundException for an unknown table name or row id.
		return AllXml[fileName].value[id];
	}
		
	public static XmlList GetList(string fileName)
	{
		if (AllXml == null) {
			Loading ();
		}
		return AllXml[fileName];
	}

	public static XmlDocument LoadXmlList(string xmlpath)
	{
		//读取资源路径并且 把xml格式的表 转化为xmldocument.
		string path = PathUtil.configPath + xmlpath;
		//url的xml路径后缀会被去掉了。。所以要手动去掉。好烦
		path = path.Replace(".xml", string.Empty);
		// Resources.Load takes paths without the file extension, which is why .xml is stripped
		// first; if nothing is found at the path, the next line throws on the null asset.
		var asset = Resources.Load (path);
		string text = asset.ToString ();
		XmlDocument xmlDoc = new XmlDocument ();
		// With no resolver the document does not fetch external DTDs or entities while parsing.
		xmlDoc.XmlResolver = null;
		//从字符串中读取XML文档
		xmlDoc.LoadXml (text);
		return xmlDoc;
	}

	//查找表中id
	public static List<int> GetIDList(string fileName,string nodeName = null,string value = null)
	{
		List<int>ids = new List<int>();
		XmlList table = GetList (fileName);
		// With both filters null every id in the table is returned; otherwise a row matches when
		// it has a column named nodeName whose text equals value.
		if(nodeName == null &&  value == null)
		{
			foreach (KeyValuePair<int, XmlData> entry in table.value)
			{
				ids.Add(entry.Key);
			}
		}
		else{
		foreach (KeyValuePair<int, XmlData> entry in table.value)
		{
			// 该寻找该遍历 表中所有的列 以找到对应的参数
			foreach (KeyValuePair<string, string> data in entry.Value.value)
			{
				// 找到相应的列 并且和目标值相同
				if(data.Key == nodeName && data.Value == value)
				{
						ids.Add(entry.Key);
					continue;
				}
			}
		}
		}
		return ids;
	}
	public static int GetRandomID(string name,string type = null,string para = null)
	{
		List<int> list = ReadXml.GetIDList(name,type,para);
        // The int overload of Random.Range excludes the upper bound, so a list of 3 ids gives an
        // index of 0 to 2; an empty list makes the indexing below throw.
        int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}
	public static string GetString(string name)
	{
		// StringXml is filled only by Loading, so that must have run first.
		return StringXml [name];
	}
	public static int GetAchievement(string name)
	{
		return AchievementXml [name];
	}
}
