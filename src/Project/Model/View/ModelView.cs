/*
 * Base event view that receives the shared view model and the localization service by injection.
 */
using Assets.Scripts.Service.Localization;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Model.View
{
	public class ModelView : EventView
	{
		[Inject]
		public IViewModel model { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }
	}
}
