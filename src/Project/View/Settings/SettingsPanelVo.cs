/*
 * Describes the settings screen panel. Name and LayerIndex are fixed and their setters discard
 * values, while RemoveAll and NotCancellable keep whatever is assigned.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Settings
{
    public class SettingsPanelVo: IPanelVo
    {
        private bool _removeAll;
        
        public string Name
        {
            get { return "SettingsScreen"; }
            set { }
        }
        public bool RemoveAll
        {
            get { return _removeAll; }
            set { _removeAll = value; }
        }
        public int LayerIndex
        {
            get { return 1; }
            set { }
        }
        public bool NotCancellable { get; set; }
    }
}
