/*
 * Serializable containers for ranking data: RankResponse wraps a RankData under returnMap, which
 * holds a ranking, a user id and a list of entries whose fields are all strings.
 */
using System.Collections.Generic;
using UnityEngine;

//排行榜数据
[System.Serializable]
public class RankData {
    public string ranking;
    public List<RankListData> list;
    public string userId;
}

[System.Serializable]
public class RankListData {
    public string pla_grade;
    public string pla_user_id;
    public string gam_id;
    public string userName;
}

[System.Serializable]
public class RankResponse {
    public RankData returnMap;
}
