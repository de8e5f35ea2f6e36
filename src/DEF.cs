/*
 * Holds the game's shared static settings: resource folder prefixes, save-file paths, display
 * names and colors for each NaodongValueType, Naodong level bounds with the id sets tied to them,
 * the names of the xml tables, and resolution presets. Every field is static and can be changed.
 * SetMapPath rewrites the three save paths in place, so any code that reads them gets whichever
 * values were current when it ran.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DEF
{
    #region Unity参数转化为列表类型

    public static string PATH_AUDIO = "audio/";		//音频文件路径

    public static string PATH_BGM = "audio/BGM/";		//BGm音频文件路径

    public static string PATH_GROW_IMAGE = "graph/";	//场景绘图路径

    /// <summary>
    /// The three save paths start with a slash and are not constant. SetMapPath replaces all three,
    /// so read them only after deciding whether it should be called.
    /// </summary>
    public static string PATH_SAVE_GAME = "/Save/GameData.sav";

    public static string PATH_SAVE_NAODONG_MAP = "/Save/NaodongData.sav";

    public static string PATH_SAVE_NAODONG_TYPE = "/Save/ListType.sav";


    //脑洞文本组件
    public static Dictionary<NaodongValueType, string> NaodongText = new Dictionary<NaodongValueType, string>()
    {
        {NaodongValueType.Wisdom , "Wisdom"},
        {NaodongValueType.IQ , "IQ"},
        {NaodongValueType.EQ , "EQ"},
        {NaodongValueType.Imagination , "Imagination"},
        {NaodongValueType.Memory , "Memory"},
        {NaodongValueType.Stamination , "Stamination"},
        {NaodongValueType.RoundIQ , "RoundIQ"},
        {NaodongValueType.RoundEQ , "RoundEQ"},
        {NaodongValueType.RoundImagination , "RoundImagination"},
        {NaodongValueType.RoundMemory , "RoundMemory"},
        {NaodongValueType.RoundStamination , "RoundStamination"},
    };

    /// <summary>
    /// Uses the same keys as NaodongText, and each Round entry shares the color of its base stat.
    /// The custom colors are RGB fractions, so 204 / 255f and 51 / 255f give (0.8, 0.2, 1), a
    /// purple.
    /// </summary>
    public static Dictionary<NaodongValueType, Color> NaodongTextColor = new Dictionary<NaodongValueType, Color>()
    {
        {NaodongValueType.Wisdom , Color.yellow},
        {NaodongValueType.IQ , Color.green},
        {NaodongValueType.EQ , Color.red},
        {NaodongValueType.Imagination , new Color(204 / 255f, 51 / 255f, 1)},
        {NaodongValueType.Memory , Color.yellow},
        {NaodongValueType.Stamination , new Color(0.1f, 0.7f,  1)},
        {NaodongValueType.RoundIQ , Color.green},
        {NaodongValueType.RoundEQ , Color.red},
        {NaodongValueType.RoundImagination , new Color(204 / 255f, 51 / 255f, 1)},
        {NaodongValueType.RoundMemory , Color.yellow},
        {NaodongValueType.RoundStamination , new Color(0.1f, 0.7f,  1)},
    };

    //脑洞的等级与文件id分割
    public static int[] NaodongLevel = new int[] { -1, 1, 3, 5, 7, 9, 13, 17, 1000 };
    /// <summary>
    /// NaodongLevel has nine bounds and this list has eight id arrays. Each array contains every id
    /// of the one before it and adds more, growing from {2, 6} to the sixteen ids ending in 26.
    /// </summary>
    public static List<int[]> NaodongLevelID = new List<int[]>()
    {
        new int[]{2, 6},
        new int[]{1, 2, 3, 4, 5, 6},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 21},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 21, 23},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 21, 23, 24},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 21, 23, 24, 25},
        new int[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 21, 23, 24, 25, 26}
    };

    //The xml list.
    public static string[] XmlPath = { 
        "activity",
        "answer",           //Answer
        "blinddate",
        "candidate",        //The end boss.
        "chat",             //NPC chat line to player
        "comedy",           //Comedy map data
        "composition_element",
        "composition_title",
        "dialogue",
        "emotion",          //Emotion value
        "end_type",         //Way of win the game.
        "ending",           //Win condictions.
        "facefight",        //Fight with enemies every weeks
        "faceReward",
        "friend",
        "girl",
        "girl_gift",
        "lifeprocess",
        "mail",
        "message",
        "naodong",           //try answer
        "naodong_type",
        "player_effect",
        "question",          //The question to answer.
        "RedPacket_monster",
        "RedPacket_talk",      //TouPaiBang game line.
        "review_point",       //Review materials.
        "review_question",    //Rewiew questions.
        "shop",              //shop buy.
        "skill",             //player skill.
        "skill_type",
        "starshow",
        "status",
        "story_event",         //story event dialogue content.
        "task",
        "trick",
        "university",         //the university to choose.
        "week_data",          //week data.
        "work"                 //chouka.
    };

    //分辨率
    public static string[] ResolutionNames = new string[] { "1024x576", "1280x720", "1360x760", "1600x900", "1920x1080", "2048x1152" };
    /// <summary>
    /// Keys come from ResolutionNames. This works only because static field initializers run in
    /// textual order and that array is declared above; if it were moved below, it would still be
    /// null here. Each key's text matches the width and height stored with it, so "1920x1080" maps
    /// to 1920 by 1080.
    /// </summary>
    public static Dictionary<string, Resolution> Resolutions = new Dictionary<string, Resolution>()
    {
        {ResolutionNames[0] , new Resolution(1024, 576) },
        {ResolutionNames[1] , new Resolution(1280, 720) },
        {ResolutionNames[2] , new Resolution(1360, 760) },
        {ResolutionNames[3] , new Resolution(1600, 900) },
        {ResolutionNames[4] , new Resolution(1920, 1080) },
        {ResolutionNames[5] , new Resolution(2048, 1152) },
    };
    #endregion

    /// <summary>
    /// Moves the game save, Naodong map and type save paths into another folder and changes
    /// GameData to lower-case gameData; the audio and graph paths stay as they are. Repeated calls
    /// set the same values, so calling it more than once has no further effect.
    /// </summary>
    public static void SetMapPath()
    {
        PATH_SAVE_NAODONG_MAP = "/Wegame/NaodongData.sav";
        PATH_SAVE_NAODONG_TYPE = "/Wegame/ListType.sav";
        PATH_SAVE_GAME = "/Wegame/gameData.sav";
    }
}
