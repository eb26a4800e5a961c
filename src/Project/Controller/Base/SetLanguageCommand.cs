/*
 * Applies the language code stored in the player's settings to the localization service, instead
 * of cycling to the next language.
 */
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class SetLanguageCommand : EventCommand
    {
        static int _callCount = 0;
        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            localizationService.SetLanguageByCode(playerModel.Settings.Language);
        }
    }
}
