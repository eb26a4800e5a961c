/*
 * Declares the leaderboard built from a TopListResponseVo. It gives the first n entries for a
 * level, an entry by id and the entry count.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services.Vo.Response;

namespace Assets.Scripts.Project.Model.TopList
{
    public interface ITopListModel
    {
        void Load(TopListResponseVo topListData);

        List<TopListVo> GetFirstNElementByLevelId(int n, int levelId);

        int TopListCount { get;}
        
        TopListVo GetUserScoreById(int id);
        void Reset();
    }
}
