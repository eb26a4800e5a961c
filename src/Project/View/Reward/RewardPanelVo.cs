/*
 * Describes the reward panel for the screen manager and carries the daily-reward key. Name is
 * always "RewardScreen" and LayerIndex is always 1, because their setters discard any assigned
 * value.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Reward
{
    public class RewardPanelVo : IPanelVo
    {
        public RewardPanelVo(string rewardKey)
        {
            RewardKey = rewardKey;
        }

        public string Name
        {
            get { return "RewardScreen"; }
            set { }
        }

        public bool RemoveAll { get; set; }

        public int LayerIndex
        {
            get { return 1; }
            set { }
        }

        public string RewardKey { get; set; }

        public bool NotCancellable { get; set; }
    }
}
