/*
 * Holds the Loading object, its animation and the Blocker that ServerLoadingMediator switches on
 * and off.
 */
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.ServerLoading
{
    public class ServerLoadingView : EventView
    {
        public GameObject Loading;
        public GameObject Blocker;
        public DOTweenAnimation Anim;
    }
}
