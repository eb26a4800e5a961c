// Stand-in for the game's backend server: the game data it serves in "init", read from the plain
// JSON file GameServerData/catalogue.json beside the server's assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Catalogue
    {
        public readonly JObject Root;

        public Catalogue(string path)
        {
            Root = JObject.Parse(File.ReadAllText(path));
        }

        public static string DefaultPath
        {
            get
            {
                var dir = Path.GetDirectoryName(typeof(Catalogue).Assembly.Location);
                var path = Path.Combine(dir ?? AppContext.BaseDirectory, "GameServerData", "catalogue.json");
                return File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "GameServerData", "catalogue.json");
            }
        }

        public JObject Config => (JObject)Root["ConfigData"];
        public JObject DailyRewards => (JObject)Root["DailyRewardData"];
        public JObject NewPlayer => (JObject)Root["NewPlayer"];

        public IEnumerable<JObject> Missions => Root["MissionData"]["MissionList"].Cast<JObject>();
        public IEnumerable<JObject> Levels => Root["MissionData"]["LevelList"].Cast<JObject>();
        public IEnumerable<JObject> InfiniteLevels => Root["InfiniteLevelData"]["InfineteLevelList"].Cast<JObject>();
        public IEnumerable<JObject> Troopers => Root["TrooperData"]["GroupList"].Cast<JObject>();

        public JObject Level(int id) => Levels.FirstOrDefault(x => (int)x["Id"] == id);
        public JObject Mission(int metaIndex) => Missions.FirstOrDefault(x => (int)x["MetaIndex"] == metaIndex);
        public JObject InfiniteLevel(int id) => InfiniteLevels.FirstOrDefault(x => (int)x["Id"] == id);
        public JObject Trooper(string key) => Troopers.FirstOrDefault(x => (string)x["MetaKey"] == key);
        public JObject Item(string key) => Root["ItemData"]["ItemList"].Cast<JObject>().FirstOrDefault(x => (string)x["MetaKey"] == key);
        public JObject Purchase(string key) => Root["PurchaseData"]["PurchaseList"].Cast<JObject>().FirstOrDefault(x => (string)x["MetaKey"] == key);

        public List<JObject> LevelsOfMission(int metaIndex) => Levels.Where(x => (int)x["MissionId"] == metaIndex).OrderBy(x => (int)x["Id"]).ToList();

        public int ScorePoints(int scoreType)
        {
            var entry = Config["ScoreList"].FirstOrDefault(x => (int)x["ScoreType"] == scoreType);
            return entry == null ? 0 : (int)entry["Score"];
        }

        /// <summary>
        /// Stars needed to open a mission, as the client's MissionModel computes it: from the mission
        /// before it, half its levels' stars rounded down plus 3 for every level before its first.
        /// </summary>
        public int UnlockStarCount(int metaIndex)
        {
            var previous = Mission(metaIndex - 1);
            if (previous == null)
                return (int)Mission(metaIndex)["UnlockStarCount"];
            return (int)Math.Floor(LevelsOfMission(metaIndex - 1).Count * 3 / 2f) + ((int)previous["FirstLevelId"] - 1) * 3;
        }
    }
}
