/*
 * Loads JSON tables from StreamingAssets into static holders. Each reader starts a coroutine in
 * Awake that fetches its file with WWW, parses it with JsonUtility and publishes the result
 * through its static init. Until that finishes, init stays null, so code such as Player.Start
 * depends on loading having completed. ReadLevel also hands the level IDs to Data and advances
 * UIManager's loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
#region //语言数据
/// <summary>
/// JsonUtility fills the list only when the field name matches the JSON key "Language".
/// </summary>
[Serializable]
public class LanguageData
{
    public List<LanguageStruct> Language;
}
[Serializable]
public class LanguageStruct
{
    public int ID;
    public string CH;
    public string US;
}
public class ReadLanguage : MonoBehaviour
{
    public static LanguageData init;
    string content;
    WWW request;
    void Awake()
    {
        StartCoroutine(load());
    }
    IEnumerator load()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            request = new WWW(Application.streamingAssetsPath + "/Language.json");
        else
            request = new WWW("file://" + Application.streamingAssetsPath + "/Language.json");
        yield return request;
        content = request.text;

        init = JsonUtility.FromJson<LanguageData>(content);
        // A failed parse is only logged; init stays null for every reader.
        if (init == null)
        {
            Debug.LogError("语言数据读取错误 Language.json");
        }

        yield return null;
    }
}
#endregion
#region //关卡数据
public class Level_class
{
    public List<Level_struct> Level;
}
public  class ReadLevel :MonoBehaviour
{
    public static Level_class init;
    string content;
    WWW request;
    void Awake()
    {
        StartCoroutine(load());
    }
    IEnumerator load()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            request = new WWW(Application.streamingAssetsPath + "/Level.json");
        else
            request = new WWW("file://" + Application.streamingAssetsPath + "/Level.json");
        yield return request;
        content = request.text;

        init = JsonUtility.FromJson<Level_class>(content);

        // IDs are gathered in file order before being passed to Data.
        int[] levelId = new int[init.Level.Count];
        for (int i = 0; i < levelId.Length; i++)
        {
            levelId[i] = init.Level[i].ID;
        }
        yield return null;

        Data.init.InitLevelList(levelId);

        // Adds 50 to the loading bar and clears isLevelLoad once the level data is in place.
        UIManager.init.loadingBarV += 50;
        UIManager.init.isLevelLoad = false;
    }
}
#endregion
#region //攻击方式数据
public class Monster_class
{
    public List<Monster_struct> Monster;
}

public class ReadMonster : MonoBehaviour
{
    public static Monster_class init;
    string content;
    WWW request;
    void Awake()
    {
        StartCoroutine(load());
    }
    IEnumerator load()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            request = new WWW(Application.streamingAssetsPath + "/Monster.json");
        else
            request = new WWW("file://" + Application.streamingAssetsPath + "/Monster.json");
        yield return request;
        content = request.text;

        init = JsonUtility.FromJson<Monster_class>(content);

        int[] monsterId = new int[init.Monster.Count];
        for (int i = 0; i < monsterId.Length; i++)
        {
            monsterId[i] = init.Monster[i].ID;
        }
        yield return null;
    }
}
#endregion
#region //Player属性数据
public class Player_class
{
    public List<Player_struct> Player;
}

public class ReadPlayer : MonoBehaviour
{
    public static Player_class init;
    string content;
    WWW request;
    void Awake()
    {
        StartCoroutine(load());
    }
    IEnumerator load()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            request = new WWW(Application.streamingAssetsPath + "/Player.json");
        else
            request = new WWW("file://" + Application.streamingAssetsPath + "/Player.json");
        yield return request;
        content = request.text;

        init = JsonUtility.FromJson<Player_class>(content);

        int[] playerId = new int[init.Player.Count];
        for (int i = 0; i < playerId.Length; i++)
        {
            playerId[i] = init.Player[i].ID;
        }
        yield return null;
    }
}
#endregion
#region //属性数据
/// <summary>
/// List shape read as ReadProp.init.Prop and indexed by UIManager.init.currentWeapon in
/// ParabolaRay.
/// </summary>
public class Prop_class
{
    public List<Prop_struct> Prop;
}
#endregion
