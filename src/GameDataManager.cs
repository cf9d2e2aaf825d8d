/*
 * Holds the game's shared static data: tables parsed from the gamedatas bundle, a global settings
 * save, and per-mission saves for progress flags and bag items. Settings go to the file Setting.
 * Each mission uses a file named after its MissionName member and a second file with Bag appended,
 * and GetMissionDatas selects them. Each save method updates the in-memory collection and then
 * rewrites the whole file as JSON through the serialization wrappers below. Init needs the bundles
 * loaded, and mission reads and writes need GetMissionDatas to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameDataManager {

    /// <summary>
    /// 服务器反馈游戏信息状态
    /// </summary>
    public static bool ServerBackInfo ;
    public static long ServerTime;
    public static bool IsShowAd = true;


    #region 配置文件
    /// <summary>
    /// 存储道具信息的字典
    /// </summary>
    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }


    /// <summary>
    /// 存储聊天座位的字典
    /// 
    /// 0 ChatID
    /// 1 ChatParagraphIDs
    /// </summary>
    public static Dictionary<string, string[]> m_ChatParagraphDic { get; private set; }

    /// <summary>
    /// 存储聊天人的字典
    /// 
    /// 0 ChatID
    /// 1 DefaultState
    /// </summary>
    public static Dictionary<string, int> m_ChatManDic { get; private set; }

    #endregion

    #region 全局(SetIni)存档

    /// <summary>
    /// Global settings, loaded by InitSettingData; the typed properties below store each value in
    /// it as a string.
    /// </summary>
    public static Dictionary<string, string> m_SettingDic { get; private set; }

    public static int AdCount
    {
        get
        {
            // int.Parse throws FormatException if the stored text is not an integer; an absent key
            // reads as 0.
            return int.Parse(GetSetttingData("AdCount", "0"));
        }
        set
        {
            SaveSetting("AdCount", value.ToString());
        }
    }

    /// <summary>
    /// 拥有的金币
    /// </summary>
    public static int Gold
    {
        get
        {
            return int.Parse(GetSetttingData("Gold", "0"));
        }
        set
        {
            SaveSetting("Gold", value.ToString());
        }
    }

    /// <summary>
    /// 是否购买了去除广告
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            // bool.ToString writes True or False, so only a stored True reads as true here.
            return GetSetttingData("BuyAd", "False") == "True" ? true : false;
        }
        set
        {
            SaveSetting("BuyAd", value.ToString());
        }
    }

    /// <summary>
    /// 是否评价过游戏
    /// </summary>
    public static bool IsAppraise
    {
        get
        {
            return GetSetttingData("Appraise", "False") == "True" ? true : false;
        }
        set
        {
            SaveSetting("Appraise", value.ToString());
        }
    }
    /// <summary>
    /// 音乐开关
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            return GetSetttingData("OpenSound", "True") == "True" ? true : false;
        }
        set
        {
            SaveSetting("OpenSound", value.ToString());
        }
    }

    /// <summary>
    /// 语言配置
    /// </summary>
    public static int Language
    {
        get
        {
            // -1 marks an unset language; LanguageManager.Init replaces it with the device
            // language and then uses the value as a column index into the text tables.
            return int.Parse(GetSetttingData("Language", "-1"));
        }
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }

    /// <summary>
    /// 上次玩得关卡
    /// </summary>
    public static int LastMission
    {
        get
        {
            // -1 until StartMission or GoTo records a mission.
            return int.Parse(GetSetttingData("LastMission", "-1"));
        }
        set
        {
            SaveSetting("LastMission", value.ToString());
        }
    }
    #endregion

    #region 关卡存档

    /// <summary>
    /// 当前关卡名
    /// </summary>
    private static string m_MissionFileName;

    /// <summary>
    /// The mission file name with Bag appended; null until GetMissionDatas runs.
    /// </summary>
    private static string m_BagFileName;

    /// <summary>
    /// 存储关卡全局变量信息的字典
    /// </summary>
    public static Dictionary<string, string> m_MissionDic { get; private set; }

    /// <summary>
    /// 存储背包道具的表
    /// </summary>
    public static List<string> m_BagData { get; private set; }

    /// <summary>
    /// 目前玩到的章节
    /// </summary>
    public static int ChapterIndex
    {
        get
        {
            // Stored in the current mission file; the int literal 1 selects the int overload, so a
            // new mission starts at chapter 1.
            return GetMissionData("Chapter" , 1);
        }
        set
        {
            SaveMissionData("Chapter", value.ToString());
        }
    }
    #endregion

    #region 初始化游戏数据
    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
        InitChatsData();
    }

    public static void GetMissionDatas(int MissionIndex)
    {
        // The enum member name becomes the file name, so mission index 2 uses the file named after
        // MissionName value 2, plus that name with Bag appended.
        m_MissionFileName = ((MissionName)MissionIndex).ToString();
        m_BagFileName = m_MissionFileName + "Bag";
        // Replaces m_BagData and m_MissionDic with the saved state, or with empty collections when
        // no save exists.
        InitBagData();
        InitMissionData();
    }

    public static void ClearMissionDatas(int MissionIndex)
    {
        string MissionFileName = ((MissionName)MissionIndex).ToString();
        string BagFileName = MissionFileName + "Bag";
        // Only the files are deleted; m_MissionDic and m_BagData keep their contents until
        // GetMissionDatas reloads them.
        FileManager.DeleteFile(MissionFileName);
        FileManager.DeleteFile(BagFileName);
    }

    public static void InitBagItemDic()
    {
        TextAsset Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");

        // Each row's first text is the item name and key, and the whole row is kept; a repeated
        // name makes Dictionary.Add throw.
        GameDatas datas = JsonUtility.FromJson<GameDatas>(Text.text);
        m_BagItemDic = new Dictionary<string, string[]>();

        for (int i = 0; i < datas.Infos.Length; i++)
        {
            m_BagItemDic.Add(datas.Infos[i].Texts[0], datas.Infos[i].Texts);
        }
    }

    public static ItemInfo GetItemInfo(string ItemName)
    {
        string[] Infos;
        if (m_BagItemDic.TryGetValue(ItemName, out Infos))
        {
            // Row layout used here: index 1 is the sprite name, index 2 is the ItemType as an
            // integer, and index 3 is an optional large sprite name, skipped when empty.
            ItemInfo itemInfo = new ItemInfo(ItemName,(ItemType)int.Parse(Infos[2]));

            itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Infos[1]);

            if (!string.IsNullOrEmpty(Infos[3]))
            {
                itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, Infos[3]);
            }

            return itemInfo;
        }
        else
        {
            // An unknown name is logged and the method returns null.
            Debug.LogError("没有道具:"+ItemName+"的信息");
        }

        return null;
    }

    #endregion

    #region 设置存档相关
    /// <summary>
    /// 初始化整体数据
    /// </summary>
    public static void InitSettingData()
    {
        SerializationDictionary<string, string> Data = null;
        try
        {
            // A parse exception is logged and shown to the player, and Data stays null, so the
            // settings start empty instead of stopping initialisation.
            Data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("设置存档损坏！" + e);
            UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
        }
        if (Data == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            // ToDictionary returns the dictionary that OnAfterDeserialize rebuilt from the saved
            // key and value lists.
            m_SettingDic = Data.ToDictionary();
        }
          
    }

    public static string GetSetttingData(string Key, string defaultValue = "")
    {
        string value;

        if (m_SettingDic.TryGetValue(Key, out value))
        {
            return value;
        }

        return defaultValue;
    }

    public static bool GetSetttingData(string Key, bool defaultValue = false)
    {
        string value;

        if (m_SettingDic.TryGetValue(Key, out value))
        {
            // Presence decides the result: any non-empty stored value, even False or 0, reads as
            // true, and an empty one reads as false; defaultValue applies only when the key is
            // absent.
            return string.IsNullOrEmpty(value)?false:true;
        }

        return defaultValue;
    }

    /// <summary>
    /// 存储设置数据
    /// </summary>
    public static void SaveSetting(string Key, string Value)
    {
        // Inserts or overwrites the key, then rewrites the whole Setting file; a failed write is
        // only logged by FileManager, and memory then differs from disk.
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }

        string FileContent = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", FileContent);
    }
    #endregion


    #region 聊天相关

    /// <summary>
    /// 初始化目前游戏具有的聊天信息
    /// </summary>
    public static void InitChatsData()
    {
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        
        TextAsset Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Chats");

        GameDatas datas = JsonUtility.FromJson<GameDatas>(Text.text);

        for (int i = 0; i < datas.Infos.Length; i++)
        {
            // The second column lists paragraph ids separated by semicolons, so a;b;c gives three
            // entries, stored under the chat id in the first column.
            string[] ChatIDs = datas.Infos[i].Texts[1].Split(';');
            m_ChatParagraphDic.Add(datas.Infos[i].Texts[0], ChatIDs);
        }
    }

    /// <summary>
    /// 获取每个人的默认对话状态
    /// </summary>
    public static void InitChatsManData(Dictionary<string,int> Data)
    {
        // Keeps the dictionary built by LanguageManager.GetLanguageInfo as it is: keyed by chat
        // text id, with each person's default state.
        m_ChatManDic = Data;
    }

    #endregion

    #region 道具存档相关

    /// <summary>
    /// 初始化背包数据
    /// </summary>
    public static void InitBagData()
    {
        SerializationList<string> Data = null;
        try
        {
            // Same recovery as the settings load: a corrupt bag save is reported and replaced by
            // an empty list.
            Data = JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
        }
        catch (System.Exception e)
        {
            Debug.LogError("道具存档信息损坏！" + e);
            UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
        }
        if (Data == null)
        {
            m_BagData = new List<string>();
        }
        else
        {
            m_BagData = Data.ToList();
        }
    }

    /// <summary>
    /// 存储获得的道具信息
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveGetBagData(string Key)
    {
        // Duplicates are kept, so the bag can hold the same item more than once.
        m_BagData.Add(Key);
        string FileContent = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, FileContent);
    }

    /// <summary>
    /// 存储使用的道具信息
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveUseBagData(string Key)
    {
        // List.Remove drops only the first match, so [key, key] becomes [key]; a missing key
        // changes nothing, but the file is still rewritten.
        m_BagData.Remove(Key);

        string FileContent = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, FileContent);
    }
    #endregion

    #region 游戏全局存档相关

    /// <summary>
    /// 初始化保存的关卡数据
    /// </summary>
    public static void InitMissionData()
    {
        SerializationDictionary<string, string> Data = null;
        try
        {
            Data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(m_MissionFileName));
        }
        catch (System.Exception e)
        {
            Debug.LogError("关卡存档损坏！" + e);
            UIRoot.Instance.ShowFloatingText("关卡存档损坏！", true);
        }
        if (Data == null)
        {
            m_MissionDic = new Dictionary<string, string>();
        }
        else
        {
            m_MissionDic = Data.ToDictionary();
        }
    }

    /// <summary>
    /// 获取某一个任务点执行情况的存档数据
    /// </summary>
    /// <param name="Key"></param>
    public static int GetMissionData(string Key , int defaultValue = 0)
    {
        string value;

        if (m_MissionDic.TryGetValue(Key, out value))
        {
            return int.Parse(value);
        }
        return defaultValue;
    }

    public static float GetMissionData(string Key, float defaultValue = 0f)
    {
        string value;

        if (m_MissionDic.TryGetValue(Key, out value))
        {
            return float.Parse(value);
        }
        return defaultValue;
    }

    /// <summary>
    /// 存储某一个任务点执行情况的数据
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveMissionData(string Key,string value)
    {
        // Inserts or overwrites the key, then rewrites the whole mission file named by
        // m_MissionFileName.
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = value;
        }
        else
        {
            m_MissionDic.Add(Key, value);
        }

        string FileContent = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, FileContent);
    }


    public static bool GetOpreationData(string Key)
    {
        string value;

        if (m_MissionDic.TryGetValue(Key, out value))
        {
            // Operation flags share m_MissionDic with other mission values, and only the exact
            // text 1 counts as done.
            return value == "1" ? true : false;
        }
        return false;
    }

    public static void SaveOperationData(string Key) 
    {
        if (m_MissionDic.ContainsKey(Key))
        {
            // Sets the flag to 1 whether or not it existed, then saves the whole mission file.
            m_MissionDic[Key] = "1";
        }
        else
        {
            m_MissionDic.Add(Key, "1");
        }

        string FileContent = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, FileContent);
    }

    #endregion
}


/// <summary>
/// Wraps a list because JsonUtility serialises only objects at the top level, which gives JSON like
/// {"target":[...]}.
/// </summary>
[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    private List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }
    public List<T> ToList() { return target; }
}


/// <summary>
/// JsonUtility cannot serialise a Dictionary, so this class writes it as two parallel lists and
/// rebuilds it on load through the serialization callbacks.
/// </summary>
[System.Serializable]
public class SerializationDictionary<TKey , TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public  List<TKey> keys;
    [SerializeField]
    public List<TValue> values;
    private Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public void OnBeforeSerialize()
    {
        // Dictionary enumerates Keys and Values in matching order, so keys[i] pairs with
        // values[i].
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs entries up to the length of the shorter list, so three keys and two values give
        // two entries; a repeated key makes Add throw.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}


/// <summary>
/// Table shape parsed from the bundle's text assets: rows in Infos, each row a string array of
/// columns.
/// </summary>
[System.Serializable]
public class GameDatas
{
    public GameData[] Infos;
}


[System.Serializable]
public class GameData
{
    public string[] Texts;
}
