/*
 * Keeps the player's best result per level in a map keyed by level id, copies new results into the
 * player's saved Results list, and tracks the latest result and its level. Load rebuilds the map
 * from the player's saved results and attaches each one's LevelVo from the mission model. The map
 * is created in OnPostConstruct, so no method here works before injection completes. Star counts
 * come from the current mission level's two score limits, and the map's values feed the star total
 * and the choice of the next level to play.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Result
{
    public class ResultModel : IResultModel
    {
        private LevelVo _currentLevel;
        /// <summary>
        /// One result per level id; both Add overloads keep it in step with
        /// playerModel.Player.Results when they create an entry.
        /// </summary>
        private Dictionary<int, ResultVo> _map;
        private ResultVo _lastResult;

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            _map = new Dictionary<int, ResultVo>();
        }

        public LevelVo CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
        }
        
        public ResultVo GetLastResult()
        {
            return _lastResult;
        }

        /// <summary>
        /// Session counters cleared by ResetData; Reset and Load leave them alone.
        /// </summary>
        public int CivilDead { get; set; }
        public int EnemyDead { get; set; }
        public int QuestCompleted { get; set; }

        public void ResetData()
        {
            CivilDead = 0;
            EnemyDead = 0;
            QuestCompleted = 0;
        }

        public void Add(ResultVo result)
        {
            // An existing entry keeps the higher score together with the star from that same run,
            // but its medal data always comes from the new run; _lastResult then points at the
            // incoming object, not the stored one.
            if ( GetById(result.LevelId) != null) {
                var oldResult = GetById(result.LevelId);
                if (result.Score > oldResult.Score)
                {
                    oldResult.Score = result.Score;
                    oldResult.Star = result.Star;
                }
                oldResult.MedalCount = result.MedalCount;
                oldResult.MedalIndexList = result.MedalIndexList;
                _currentLevel = result.Level;
                _lastResult = result;
            }
            else {
                playerModel.Player.Results.Add(result);
                _map.Add(result.LevelId, result );
                _currentLevel = result.Level;
                _lastResult = result;
            }
        }

        public void Add(LevelVo levelVo,int score)
        {

            if (GetById(levelVo.Id) != null)
            {
                // When the level already has a result, only its score is overwritten, even with a
                // lower value, and the current level and last result stay as they were.
                GetById(levelVo.Id).Score = score;
            }
            else
            {
                var resultVo = new ResultVo()
                {
                    LevelId = levelVo.Id,
                    Level = levelVo,
                    Score = score
                };

                playerModel.Player.Results.Add(resultVo);
                _map.Add(resultVo.LevelId, resultVo);

                _currentLevel = levelVo;
                _lastResult = resultVo;
            }
        }

        public ResultVo GetById(int id)
        {
            return !_map.ContainsKey(id) ? null : _map[id];
        }

        public void Reset()
        {
            // Only the lookup map is emptied; the player's Results list keeps its entries, so a
            // later Load restores them.
            _map.Clear();
        }

        public int GetTotalStarCount()
        {
            var totalCount = 0;
            foreach (var resultVo in _map.Values)
                totalCount += resultVo.Star;

            return totalCount;
        }

        public void Load()
        {
            foreach (var resultVo in playerModel.Player.Results)
            {
                var levelVo = missionModel.GetLevelById(resultVo.LevelId);
                resultVo.Level = levelVo;

                // The first saved result for a level wins; later duplicates still get their Level
                // set but stay out of the map.
                if (!_map.ContainsKey(resultVo.LevelId))
                {
                    _map.Add(resultVo.LevelId, resultVo);
                }
            }
        }

        public int GetCurrentLevelId()
        {
            // Scans from the end for the last entry with stars and returns the entry after it.
            // Example: stars [3, 2, 0] give the third entry's id, [3, 2] give the last entry's id,
            // and [0, 0] fall through to the first entry. An empty map makes First throw.
            var list = _map.Values.ToList();
            for (var i = list.Count - 1; i > -1; i--)
                if (list[i].Star != 0)
                {
                    if (list.Count > i + 1 )
                        return list[i + 1].LevelId;
                    else
                    {
                        return _map.Values.Last().LevelId;
                    }
                }

            return _map.Values.First().LevelId;
        }

        public int CalculateStarCount(int score)
        {
            int starCount;
            // Example with limits 100 and 200: a score of 50 gives 1 star, 150 gives 2, and 200 or
            // more gives 3; no score yields 0 stars.
            if (score < missionModel.CurrentLevel.StarDownLimit)
                starCount = 1;
            else if (score < missionModel.CurrentLevel.StarUpLimit)
                starCount = 2;
            else
                starCount = 3;
            return starCount;
        }
    }
}
