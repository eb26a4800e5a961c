/*
 * Opens the device's mail client with a prefilled support message built from localized subject and
 * body texts. The body always includes the device identifier and user id. When the event carries
 * data, it also gets the app version, that data as a code, and the screen history.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Base
{
    public class SendMailCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IAuthenticationService authenticationService { get; set; }

        [Inject]
        public IScreenModel screenModel { get; set; }

        public override void Execute()
        {
            SendEmail();
        }

        private void SendEmail()
        {
            var data = evt.data;
            // Without event data the subject stays empty; with data it is the localized
            // SendMailSubject, escaped.
            string _subject = data != null ? EscapeURL(localizationService.GetText("SendMailSubject")) : string.Empty;

            string bodyText = localizationService.GetText("SendMailBody");
            // SendMailBody is used as a format string: {0} receives the device identifier and {1}
            // the user id.
            bodyText = string.Format(bodyText, SystemInfo.deviceUniqueIdentifier, authenticationService.UserId);
            if (data != null)
            {
                bodyText += " v" + Application.version;
                bodyText += " code:" + data;
                bodyText += " history:" + screenModel.GetHistoryData();
            }

            string _body = EscapeURL(bodyText);

            Application.OpenURL("mailto:support@studio.example?subject=" + _subject + "&body=" + _body);
        }


        private string EscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
