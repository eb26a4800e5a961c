using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Core.Manager.Screen
{
    /// <summary>
    /// The panels opened so far, oldest first. Panels named in IgnoreHistory are not recorded
    /// by the screen manager.
    /// </summary>
    public class ScreenModel : IScreenModel
    {
        public ScreenModel()
        {
            IgnoreHistory = new List<string>();
            History = new List<IPanelVo>();
        }

        public List<string> IgnoreHistory { get; set; }
        public List<IPanelVo> History { get; set; }

        /// <summary>
        /// The panel names joined by ">", e.g. "LobbyScreen>TeamScreen".
        /// </summary>
        public string GetHistoryData()
        {
            return string.Join(">", History.Select(vo => vo.Name));
        }
    }
}
