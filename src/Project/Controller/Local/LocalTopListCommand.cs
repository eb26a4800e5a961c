/*
 * Fills the top list model with locally generated random data and then dispatches TopListSuccess.
 * It builds ten top lists, one for each level id from 1 to 10. Each list holds ten random entries
 * plus a random user score entry. The lists are wrapped in a TopListResponseVo, the same type a
 * response would carry, and passed to topListModel.Load.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.TopList;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalTopListCommand : EventCommand
    {
        #region Models
        [Inject]
        public ITopListModel topListModel { get; set; }
        #endregion models

        public override void Execute()
        {
            var topLists = new List<TopListsVo>();

            // i runs from 0 to 9, so LevelId below becomes 1 to 10.
            for (int i = 0; i < 10; i++)
            {
                var topListVo = new TopListsVo();
                var topListVoItems = new List<TopListVo>();        

                for (int j = 0; j < 10; j++)
                {
                    var topListVoItem = new TopListVo();
                    // UnityEngine.Random.Range with int arguments excludes the upper bound. So
                    // rndm is 1 to 98, Score is 1111 to 9998 and MetaOrder is 1 to 10. Display
                    // names can repeat within a list.
                    int rndm = Random.Range(1, 99);
                    topListVoItem.PhotoUrl = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";

                    topListVoItem.Score = Random.Range(1111, 9999);
                    topListVoItem.DisplayName = "name"+ rndm;
                    topListVoItem.MetaOrder = Random.Range(1, 11);
                    topListVoItems.Add(topListVoItem);
                }

                topListVo.LevelId = i+1;
                topListVo.TopList = topListVoItems;

                topListVo.UserScoreVo =  new TopListVo()
                {
                    DisplayName = "Qualerel",
                    Score = Random.Range(1111, 9999),
                    PhotoUrl = "https://images5.alphacoders.com/413/413842.jpg",
                    MetaOrder = Random.Range(1, 11)
                };

                topLists.Add(topListVo);
            }

            var result = new TopListResponseVo();
            result.TopLists = topLists;
            // Load runs before the success event, so listeners of TopListSuccess read the newly
            // loaded lists.
            topListModel.Load(result);

            dispatcher.Dispatch(ServerResponseEvent.TopListSuccess);
        }
    }
}
