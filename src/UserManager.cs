/*
 * Keeps one user record as JSON in PlayerPrefs under userKey, holding the id, the name and six
 * pairs of last and best scores. Each update reads the record through GetUserData, changes one
 * field and writes the whole record back.
 */
using UnityEngine;

//将用户数据写到本地

public class UserManager
{
    public static string userKey = "userData";

    /// <summary>
    /// An empty stored string, on first run or after ClearUserData, creates and saves a record with
    /// an empty id and a random default name. A stored record with no name gets a random default
    /// name that is not saved, so the name can differ between calls until an update writes it.
    /// </summary>
    public static UserData GetUserData()
    {
        string jsonStr = PlayerPrefs.GetString(userKey);
        if(jsonStr.Equals(string.Empty))
        {
            UserData userData = new UserData();
            userData.userId = string.Empty;
            userData.userName = defaultNames[Random.Range(0,defaultNames.Length)];
            jsonStr = JsonUtility.ToJson(userData);
            PlayerPrefs.SetString(userKey, jsonStr);
            return userData;
        }
        else
        {
            UserData userData = JsonUtility.FromJson<UserData>(jsonStr);
            if (userData.userName == null || userData.userName.Equals(string.Empty))
            {
                userData.userName = defaultNames[Random.Range(0, defaultNames.Length)];
            }
            return userData;
        }
    }

    /// <summary>
    /// Goes through GetUserData, so on a first call the record is created before the name is set.
    /// </summary>
    public static void UpdateUserName(string name)
    {
        UserData userData = GetUserData();
        userData.userName = name;

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    public static void UpdateUserId(string id)
    {
        UserData userData = GetUserData();
        userData.userId = id;

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    /// <summary>
    /// Stores the latest score in slot 1 and raises the best only when the new score is strictly
    /// higher. With a best of 500, a score of 300 sets score1 to 300 and leaves the best at 500.
    /// The other score slots work the same way.
    /// </summary>
    public static void UpdateScore1(int score)
    {
        UserData userData = GetUserData();
        userData.score1 = score;
        if(score> userData.bestScore1)
        {
            userData.bestScore1 = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    public static void UpdateScore2(int score)
    {
        UserData userData = GetUserData();
        userData.score2 = score;
        if (score > userData.bestScore2)
        {
            userData.bestScore2 = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    public static void UpdateScore3(int score)
    {
        UserData userData = GetUserData();
        userData.score3 = score;
        if (score > userData.bestScore3)
        {
            userData.bestScore3 = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    public static void UpdateScore4(int score)
    {
        UserData userData = GetUserData();
        userData.score4 = score;
        if (score > userData.bestScore4)
        {
            userData.bestScore4 = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }
    public static void UpdateScore5(int score)
    {
        UserData userData = GetUserData();
        userData.score5 = score;
        if (score > userData.bestScore5)
        {
            userData.bestScore5  = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    public static void UpdateScore6(int score)
    {
        UserData userData = GetUserData();
        userData.score6 = score;
        if (score > userData.bestScore6)
        {
            userData.bestScore6 = score;
        }

        string jsonStr = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString(userKey, jsonStr);
    }

    /// <summary>
    /// Writes an empty string rather than deleting the key, which the next GetUserData treats as no
    /// record.
    /// </summary>
    public static void ClearUserData()
    {
        PlayerPrefs.SetString(userKey, string.Empty);
    }

    /// <summary>
    /// Pool from which a new or nameless user's name is drawn at random.
    /// </summary>
    public static string[] defaultNames = new string[]{
        "Jasmine",
"Emily",
"Ailsa",
"Alice",
"Anne",
"Barbara",
"Betty",
"Carmen",
"Eva",
"Hannah",
"Arthur",
"Brian",
"Douglas",
"Jason",
"Patrick",
"Ryan",
"Terry",
"Nero",
"Noaman",
"Victor"};
}
