/*
 * Builds the id-to-text table for the chosen language from the LanguageText and ChatTexts tables
 * in the gamedatas bundle, and hands the chat people's default states to GameDataManager. The
 * stored Language setting is the column index for every row; on first run it is chosen from the
 * device language.
 */
using UnityEngine;
using System.Collections.Generic;


public class LanguageManager
{
    /// <summary>
    /// A plain class singleton created on first access; it is not a component.
    /// </summary>
    private static LanguageManager m_Instance;//唯一实例
    public static LanguageManager Instance
    { 
        get
        {
            if(m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }

            return m_Instance;
        }
    }//唯一实例获取

    //当前语言
    private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
    private Dictionary<string, string> m_SpriteDic = new Dictionary<string, string>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // -1 is the getter's default when no language has been saved yet.
        if(GameDataManager.Language == -1)
        {
            GameDataManager.Language = GetNowLanguage();
        }

        GetLanguageInfo();
    }

    /// <summary>
    /// 得到制定语言的语言信息
    /// </summary>
    public void GetLanguageInfo()
    {
        m_SpriteDic.Clear();
        m_TextDic.Clear();

        TextAsset Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(Text.text);

        for (int i = 0; i < datas.Infos.Length; i++)
        {
            // Column 0 is the id and the Language value picks the column, so Language 2 takes each
            // row's third entry; an id repeated in either table makes Add throw.
            m_TextDic.Add(datas.Infos[i].Texts[0], datas.Infos[i].Texts[GameDataManager.Language]);
        }


        Text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatTexts");
        GameDatas ChatDatas = JsonUtility.FromJson<GameDatas>(Text.text);

        Dictionary<string, int> PersonalDic = new Dictionary<string, int>();

        for (int i = 0; i < ChatDatas.Infos.Length; i++)
        {
            m_TextDic.Add(ChatDatas.Infos[i].Texts[0], ChatDatas.Infos[i].Texts[GameDataManager.Language]);
            // Column 8 of each chat row is parsed as an integer and stored under the same id.
            PersonalDic.Add(ChatDatas.Infos[i].Texts[0], int.Parse(ChatDatas.Infos[i].Texts[8]));
        }

        GameDataManager.InitChatsManData(PersonalDic);
    }

    /// <summary>
    /// 通过id得到文字信息
    /// </summary>
    /// <param name="id"></param>
    public string GetText(string id)
    {
        string str = string.Empty;

        // On a miss, TryGetValue resets str to null, so an unknown id is logged and the method
        // returns null, not an empty string.
        if (!m_TextDic.TryGetValue(id , out str))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }

        return str;
    }


    public Sprite GetSpriteText(string id)
    {
        string path;

        if (!m_SpriteDic.TryGetValue(id, out path))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }

        return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, path);
    }

    /// <summary>
    /// 找当前设备语言
    /// </summary>
    public int GetNowLanguage()
    {
        // All three Chinese variants share one column; any language not listed falls back to
        // English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return (int)Language.Chinese;
            case SystemLanguage.English:
                return (int)Language.English;
            case SystemLanguage.German:
                return (int)Language.German;
            case SystemLanguage.Russian:
                return (int)Language.Russian;
            case SystemLanguage.French:
                return (int)Language.French;
            case SystemLanguage.Japanese:
                return (int)Language.Japanese;
            case SystemLanguage.Korean:
                return (int)Language.Korean;
            default:
                return (int)Language.English;
        }
    }
}
