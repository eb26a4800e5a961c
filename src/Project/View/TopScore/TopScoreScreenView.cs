/*
 * Panel view for the top score screen. It turns button clicks into TopScoreScreenEvent dispatches
 * and fills rows from TopListVo data. The rows are child objects that already exist under
 * TopScoreContain and are reused: all of them are hidden, then the first ones are activated and
 * filled, while a separate row shows the current user. Player photos download in a coroutine and
 * the image is hidden when there is no URL or no data. The view also implements IPanelView by
 * exposing its inherited dispatcher and a panel vo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.View;
using Project.View.TopScore;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.TopScore
{
    public class TopScoreScreenView : Project.Model.View.ModelView , IPanelView
    {
        public RectTransform TopScoreContain;
        public TextMeshProUGUI SubLine;
        public ToplistItemData UserScoreData;
		
        public GameObject RightButton;
        public GameObject LeftButton;
        public GameObject PlayerMe;
        
        public GameObject Note;
        
        protected override void Start()
        {
            base.Start();
            
            // Hides every row and the user row so nothing is shown before the first UpdateList
            // call.
            foreach (Transform item in TopScoreContain.transform)
            {
                item.gameObject.SetActive(false);
            }
            PlayerMe.SetActive(false);
        }

        public void OnClickClose()
        {
            dispatcher.Dispatch(TopScoreScreenEvent.Close);
        }

        public void OnClickNext()
        {
            dispatcher.Dispatch(TopScoreScreenEvent.Next);
        }
        public void OnClickPrevious()
        {
            dispatcher.Dispatch(TopScoreScreenEvent.Previous);
        }

        public void UpdateList(List<TopListVo> topListVos, int index, TopListVo userScoreVo)
        {
            // The subtitle is the localized "File" text plus the page index; for example, index 2
            // gives that text followed by " 2".
            SubLine.text = localizationService.GetText("File") +" "+ index ;
            SetTopListItemsData(topListVos);
            SetUserScoreData(userScoreVo);
        }

        public void SetUserScoreData(TopListVo vo)
        {
            LoadImageByUrl(vo.PhotoUrl, UserScoreData.UserImage);
            
            // Shows the localized "NoName" text for an empty name. An order or score below 1 shows
            // "-"; for example, a MetaOrder of 0 prints "-".
            UserScoreData.UserName.text = String.IsNullOrEmpty(vo.DisplayName) ? localizationService.GetText("NoName") : vo.DisplayName;
            UserScoreData.UserOrder.text = vo.MetaOrder < 1 ? "-" : vo.MetaOrder.ToString();
            UserScoreData.UserScore.text =  vo.Score < 1 ? "-" : vo.Score.ToString();
            
            PlayerMe.SetActive(true);
        }

        public void SetTopListItemsData(List<TopListVo> topListVos)
        {
            // Every row is hidden first so rows from a longer previous page don't stay visible.
            // The container must have at least as many children as entries, each with a
            // TopListItemView, or GetChild fails.
            foreach (Transform item in TopScoreContain.transform)
            {
                item.gameObject.SetActive(false);
            }
            
            for (var i = 0; i < topListVos.Count; i++)
            {
                var list = TopScoreContain.GetChild(i);
                list.gameObject.SetActive(true);
                var data = list.GetComponent<TopListItemView>().ToplistItemData;
                // Unlike the user row, order and score are printed as they are, even when 0.
                data.UserOrder.text = topListVos[i].MetaOrder.ToString();
                data.UserName.text = String.IsNullOrEmpty(topListVos[i].DisplayName) ? localizationService.GetText("NoName") : topListVos[i].DisplayName;
                data.UserScore.text = topListVos[i].Score.ToString();
                LoadImageByUrl(topListVos[i].PhotoUrl, data.UserImage);
            }
        }

        public void LoadImageByUrl(string url, Image image)
        {
            // An empty URL hides the image without starting a download.
            if (String.IsNullOrEmpty(url))
            {
                image.gameObject.SetActive(false);
                return;
            }
            StartCoroutine(LoadImageFromUrl(url, image));
        }

        public IEnumerator LoadImageFromUrl(string url, Image image)
        {
            // With no network the coroutine waits one frame and ends, leaving the image as it was.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return null;
                yield break;
            }
            WWW www = new WWW(url);
            yield return www;
            // Empty response text counts as a failed download and hides the image.
            if (String.IsNullOrEmpty(www.text))
            {
                image.gameObject.SetActive(false);
            }
            else
            {
                image.gameObject.SetActive(true);
                // The 1x1 texture is only a holder; LoadImageIntoTexture resizes it to the
                // downloaded image. The sprite covers the whole texture with its pivot at the
                // centre (0.5, 0.5).
                Texture2D tex = new Texture2D(1, 1);
                www.LoadImageIntoTexture(tex);
                Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.one / 2);
                image.sprite = sprite;
            }
        }
        public IPanelVo vo { get; set; }
        /// <summary>
        /// Explicit interface member that hands out the dispatcher inherited from the base view.
        /// </summary>
        IEventDispatcher IPanelView.dispatcher
        {
            get { return dispatcher; }
        }
    }
}
