/*
 * Displays the profile name, level, XP slider and edit button, animates the screen elements in,
 * and turns clicks and name edits into ProfileScreenEvent dispatches for ProfileScreenMediator.
 * Editing a name goes through an input field: the edit button focuses it, and ending the edit
 * dispatches its text for a server check. SetProfileData hides everything and then shows it again,
 * so each refresh replays the pop-in animation.
 */
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Core.Testing.Integration;

namespace Assets.Scripts.Project.View.Profile
{
    [IntegrationTestable(typeof(ProfileScreenEvent))]
    public class ProfileScreenView : ModelView
    {
        public TextMeshProUGUI Level;
        public TMP_InputField FakeInputField;
        public TextMeshProUGUI ResponseText;
        public Slider Xp;
        public TextMeshProUGUI UserName;
        public GameObject GameCenterButton;
        public GameObject GooglePlayButton;
        public GameObject EditButton;
        public GameObject[] ScreenElements;
        public Image ProfileImage;
        TouchScreenKeyboard keyboard;

        public void OnClickEditButton()
        {
            // Focuses the input field so the user can type a name. OnEditEnd reads the result.
            FakeInputField.ActivateInputField();
        }

        public void OnEditEnd()
        {
            CheckUserName(FakeInputField.text);
        }

        void CheckUserName(string text)
        {
            dispatcher.Dispatch(ProfileScreenEvent.CheckUserName, text);
        }

        public void SetProfileData(string url, string userName, string level, float xp, bool editName = false)
        {
            HideElements();

            // A null or empty name shows the localized "NoName" text instead.
            UserName.text = string.IsNullOrEmpty(userName)
                ? localizationService.GetText("NoName")
                : userName;

            Level.text = level;
            Xp.value = xp;
            // editName defaults to false, so a caller that omits it hides the edit button.
            EditButton.SetActive(editName);

            ShowElements();
        }

        public void HideElements(float time = 0f)
        {
            // Elements are scaled to zero so that ShowElements' DOScale grows them from nothing.
            foreach (var screenElement in ScreenElements)
            {
                screenElement.SetActive(false);
                screenElement.transform.localScale = Vector3.zero;
            }

            ResponseText.gameObject.SetActive(false);
            GameCenterButton.SetActive(false);
            GooglePlayButton.SetActive(false);
            GooglePlayButton.transform.localScale = Vector3.zero;
            GameCenterButton.transform.localScale = Vector3.zero;
            EditButton.SetActive(false);
        }

        void ShowElements()
        {
            // Each element starts 0.15 s after the one before. With four elements the delays are
            // 0, 0.15, 0.3 and 0.45, and the Google Play button follows at 0.6. DOKill stops
            // earlier tweens so repeated refreshes don't stack. SetUpdate(true) lets the tweens
            // run while the time scale is 0.
            for (int i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].SetActive(true);
                ScreenElements[i].transform.DOKill();
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f)
                    .SetDelay(i * 0.15f)
                    .SetEase(Ease.OutBack)
                    .SetUpdate(true);
            }

            // Only the Google Play button is brought back. The Game Center button stays hidden
            // after HideElements.
            GooglePlayButton.SetActive(true);
            GooglePlayButton.transform.DOKill();
            GooglePlayButton.transform.DOScale(Vector3.one, 0.7f)
                .SetDelay(ScreenElements.Length * 0.15f)
                .SetEase(Ease.OutBack)
                .SetUpdate(true);
        }

        public void OnClickClose()
        {
            dispatcher.Dispatch(ProfileScreenEvent.Close);
        }

        public void OnClickReset()
        {
            dispatcher.Dispatch(ProfileScreenEvent.Reset);
        }

        public void ShowResponseText(string text, bool successfully, string userName)
        {
            // Success shows green text and hides the edit button until the next SetProfileData.
            // Failure shows red text.
            var color = successfully ? "#63DD82FF" : "#DD6363FF";
            if (successfully)
            {
                EditButton.SetActive(false);
            }

            // The name from the response replaces the displayed name whether or not the check
            // succeeded.
            UserName.text = userName;
            ResponseText.gameObject.SetActive(true);
            ResponseText.text = "<color=" + color + ">" + text + "</color>";
        }
    }
}
