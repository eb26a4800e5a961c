/*
 * Declares achievement handling: a list of AcvievementVo, loading, showing the list, and unlock,
 * reveal and increment calls that each take an achievement id string.
 */
using Assets.Scripts.Project.Services;
using strange.extensions.dispatcher.eventdispatcher.impl;
using System.Collections.Generic;

namespace Assets.Scripts.Service.Achievements
{
    public interface IAchievementsService
    {
        List<AcvievementVo> List { get; }
        void Load();
        void ShowList();
        void Unlock(string achievementId);
        void Reveal(string achievementId);
        void Increment(string achievementId);
 
    }
}
