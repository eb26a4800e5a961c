/*
 * Runs the top score screen, which pages through top lists one page index at a time. OnRegister
 * hooks the view's Close, Next and Previous events and the server's top list success and failure
 * responses, hides both paging buttons and requests the list. When the list arrives, Init shows
 * page 1 and blocks the camera. OnNext and OnPrevious move the shared `_index` between 1 and
 * `TopListCount` and redraw through `view.UpdateList`. OnClose goes back and destroys the screen,
 * and OnRemove restores the top bar and camera and detaches every listener added in OnRegister.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.TopList;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.TopScore;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication.Providers;
using Project.View.TopScore;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace Project.View.TopScore
{
    public class TopScoreScreenMediator : EventMediator
    {
        [Inject] public TopScoreScreenView view { get; set; }
        [Inject] public ITopListModel topListModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        
        [Inject (ServiceType.Facebook)] public IAuthenticationProvider facebookProvider { get; set; }
        [Inject (ServiceType.GooglePlay)] public IAuthenticationProvider authProvider { get; set; }

        /// <summary>
        /// 1-based page index shared by Init, OnNext and OnPrevious. It stays 0 until Init runs,
        /// and the paging buttons stay hidden until then.
        /// </summary>
        private int _index;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TopScoreScreenEvent.Close, OnClose);
            view.dispatcher.AddListener(TopScoreScreenEvent.Next, OnNext);
            view.dispatcher.AddListener(TopScoreScreenEvent.Previous, OnPrevious);
            // A successful response fills the first page, while a failed one closes the screen
            // outright.
            dispatcher.AddListener(ServerResponseEvent.TopListSuccess,Init);
            dispatcher.AddListener(ServerResponseEvent.TopListFailed, OnClose);
            
            // Sends an empty element list here; OnRemove later sends Bullet, Coin, Settings and
            // Profile back.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail,new TopBarElements[]{});
            // Requests the top list with payload 0; the answer comes back as TopListSuccess or
            // TopListFailed.
            dispatcher.Dispatch(ServerEvent.TopList, 0);
            
            view.LeftButton.SetActive(false);
            view.RightButton.SetActive(false);
            
            // The note is shown only when neither the Facebook nor the Google Play provider is
            // connected.
            if(!facebookProvider.Connected && !authProvider.Connected)            
                view.Note.SetActive(true);
        }

        public void Init()
        {
            // Init always restarts at page 1, so the left button stays hidden. The right button
            // appears only when there is more than one page; for example, a TopListCount of 3
            // shows it.
            _index = 1;
            if(topListModel.TopListCount > 1)
                view.RightButton.SetActive(true);
            var elements = topListModel.GetFirstNElementByLevelId(5,_index);
            var userScoreVo = topListModel.GetUserScoreById(_index);
            view.UpdateList(elements,_index,userScoreVo);
            dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, CameraState.Blocked);
        }

        public void OnPrevious()
        {
            // Page 1 is the lower bound, so Previous does nothing there.
            if(_index == 1)
                return;
            _index--;
            view.LeftButton.SetActive(_index > 1);
            // Example: with a TopListCount of 3, going from page 3 to page 2 turns both buttons
            // on.
            view.RightButton.SetActive(_index != topListModel.TopListCount);
            var elements = topListModel.GetFirstNElementByLevelId(5,_index);  
            var userScoreVo = topListModel.GetUserScoreById(_index);
            view.UpdateList(elements,_index,userScoreVo);
        }

        public void OnNext()
        {
            // The last page is the upper bound; with a single page, Next never moves.
            if(_index == topListModel.TopListCount)
                return;
            _index ++;
            // Example: with a TopListCount of 3, going from page 2 to page 3 hides the right
            // button and shows the left.
            view.RightButton.SetActive(_index != topListModel.TopListCount);
            view.LeftButton.SetActive(_index > 1);
            var elements = topListModel.GetFirstNElementByLevelId(5,_index);
            var userScoreVo = topListModel.GetUserScoreById(_index);
            view.UpdateList(elements,_index,userScoreVo);
        }

        public void OnClose()
        {
            // Back is dispatched before the object is destroyed, so screen navigation is told
            // while this mediator still exists.
            dispatcher.Dispatch(Assets.Scripts.Core.Manager.Screen.ScreenEvent.Back);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            // Undoes OnRegister and Init by restoring four top bar elements and making the camera
            // movable again.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail,new[]{
                TopBarElements.Bullet, 
                TopBarElements.Coin, 
                TopBarElements.Settings, 
                TopBarElements.Profile
            });
            dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, CameraState.Movable);
            view.dispatcher.RemoveListener(TopScoreScreenEvent.Close, OnClose);
            view.dispatcher.RemoveListener(TopScoreScreenEvent.Next, OnNext);
            view.dispatcher.RemoveListener(TopScoreScreenEvent.Previous, OnPrevious);
            dispatcher.RemoveListener(ServerResponseEvent.TopListSuccess,Init);
            dispatcher.RemoveListener(ServerResponseEvent.TopListFailed, OnClose);
        }
    }
}
