/*
 * Advances the localization service to its next language; which language comes next, and what
 * happens after the last one, is decided inside the service.
 */
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class ChangeLanguageCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            localizationService.NextLanguage();
        }
    }
}
