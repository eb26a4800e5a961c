/*
 * Stores leaderboards per level from a server response, mapping each level id to its list of
 * entries and to the user's own score entry. Load replaces both maps and must run before Add.
 * GetFirstNElementByLevelId returns the best n entries for a level.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Model.TopList
{
    public class TopListModel : ITopListModel
    {
        public TopListModel()
        {
        }
        public int TopListCount { get; private set; }

        private Dictionary<int, List<TopListVo>> _topListsMap;
        private Dictionary<int, TopListVo> _userScoreMap;

        public void Load(TopListResponseVo topListData)
        {
            Debug.Log(JsonConvert.SerializeObject(topListData));

            // Load creates fresh maps each time, so earlier data is dropped; a level id repeated
            // in the response makes Dictionary.Add throw.
            _topListsMap = new Dictionary<int, List<TopListVo>>();
            _userScoreMap = new Dictionary<int, TopListVo>();

            foreach (TopListsVo topListsVo in topListData.TopLists)
            {
                _topListsMap.Add(topListsVo.LevelId, topListsVo.TopList);
                _userScoreMap.Add(topListsVo.LevelId, topListsVo.UserScoreVo);
            }

            // Counts the lists in the response; Add does not change it.
            TopListCount = topListData.TopLists.Count;

        }

        public void Add(TopListsVo topListsVo)
        {
            // A level id of 0 is treated as already added and skipped.
            if (topListsVo.LevelId == 0)
            {
                Debug.Log("Top list Already added!!");
                return;
            }

            if (!_topListsMap.ContainsKey(topListsVo.LevelId))
            {
                _topListsMap.Add(topListsVo.LevelId, topListsVo.TopList);
            }
            else
            {
                // An existing level's list is replaced, and the user score map is left as it was.
                _topListsMap.Remove(topListsVo.LevelId);
                _topListsMap.Add(topListsVo.LevelId, topListsVo.TopList);
            }
                

        }

        public List<TopListVo> GetByLevelId(int id)
        {
            return !_topListsMap.ContainsKey(id) ? null : _topListsMap[id];
        }

        public TopListVo GetUserScoreById(int id)
        {
            return !_userScoreMap.ContainsKey(id) ? null : _userScoreMap[id];
        }

        public List<TopListVo> GetFirstNElementByLevelId(int n,int levelId)
        {
            var returnList = new List<TopListVo>();
            if (GetByLevelId(levelId) == null)
                return returnList;
            
            var list = GetByLevelId(levelId);
            // Sorts the stored list in place, highest score first, then copies the first n.
            // Example: scores [10, 30, 20] with n = 2 give [30, 20]; an n larger than the count
            // returns all entries.
            list.Sort(delegate (TopListVo vo, TopListVo listVo) 
            {
                return listVo.Score.CompareTo(vo.Score);
            });
            returnList = list.Take(n).ToList();
            
            return returnList;
        }

        public void Reset()
        {
            // The map is null before Load, hence the check; user scores are kept.
            if(_topListsMap != null)
                _topListsMap.Clear();
        }
    }
}
