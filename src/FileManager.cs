/*
 * A lazily created singleton that loads the stage and monster CSV text assets from Resources when
 * constructed. It then indexes the stage rows into StageDic by stage id and round. The loading in
 * init must finish before InitStageDic reads Stages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class FileManager
{
    //文件管理类的单例模式实现
    public static FileManager _instance = null;

    public List<MonsterConfig> Monsters = new List<MonsterConfig>();
    public List<StageConfig> Stages = new List<StageConfig>();
    public Dictionary<int, Dictionary<int, StageConfig>> StageDic = new Dictionary<int, Dictionary<int, StageConfig>>();//快捷键字典

    public FileManager()
    {
        init();
        InitStageDic();
    }

    /// <summary>
    /// The first access does all file loading synchronously.
    /// </summary>
    public static FileManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new FileManager();

            return _instance;
        }
    }

    //加载文件
    public void init()
    {
		DealAsset<StageConfig> ("StageConfig", Stages);
		DealAsset<MonsterConfig> ("MonsterConfig", Monsters);
    }

    /// <summary>
    /// The header line is skipped, and each later line is split on commas into a new T via
    /// setTable. If a row fails to parse, the path and the count of rows read are logged, the rest
    /// of the file is skipped, and earlier rows stay in the list.
    /// </summary>
    private void DealAsset<T> (string path, List<T> dataBaseList) where T : IDataBase, new()
    {
        TextAsset asset = Resources.Load("StreamAssest/" + path) as TextAsset;
        StringReader sr = new StringReader(asset.text);
        string value = string.Empty;
        int index = 0;
        bool istitle = true;
        try
        {
            while ((value = sr.ReadLine()) != null)
            {
                if (istitle)
                {
                    istitle = false;
                    continue;
                }
                string[] strings = value.Split(',');
                T t = new T();
                t.setTable(strings);
                dataBaseList.Add(t);
                index++;
            }
        }
        catch
        {
            Debug.Log(path);
            Debug.Log(index);
            Debug.Log("配置表出错");
        }

        sr.Close();

        Resources.UnloadAsset(asset);
    }

    /// <summary>
    /// 初始化字典
    /// </summary>
    public void InitStageDic()
    {
        // Creates an empty round dictionary for stage ids 1 up to the last row's stageID.
        for (int i = 0, j = Stages[Stages.Count - 1].stageID; i < j; i++)
        {
            StageDic.Add(i + 1, new Dictionary<int, StageConfig>());
        }
        int round = 0;
        int stage = 1;
        // Rounds are numbered by position within each run of equal stageID, and the roundID column
        // is ignored. For example, stageIDs 1,1,2 fill [1][1], [1][2] and [2][1]. Stage ids must
        // appear in order without gaps.
        for (int i = 0; i < Stages.Count; i++)
        {
            if (Stages[i].stageID == stage)
            {
                round++;
                StageDic[stage].Add(round, Stages[i]);
            }
            else
            {
                round = 1;
                stage++;
                StageDic[stage].Add(round, Stages[i]);
            }
        }
    }
}
