/*
 * Event view for one top-score list row, holding that row's UI references.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.TopScore
{
    public class TopListItemView : EventView
    {
        public ToplistItemData ToplistItemData;
    }
}
