/*
 * Map panel view: fills the objective rows, forwards back and settings clicks, and treats Escape
 * as Back, all as events on its own dispatcher.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.View;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Map {
	public class MapScreenView : ModelView, IPanelView {
		public GameObject ObjectiveListParent;
		public RawImage MapImage;
		public TextMeshProUGUI LevelInfo;

		/// <summary>
		/// Row i-1 gets the quest whose MetaOrder is i, so orders 2 then 1 still land in rows 0 and
		/// 1. Orders outside 1..Length are not shown, and the parent needs at least Length
		/// children. Completed quests get strikethrough and an ok sprite.
		/// </summary>
		public void FillObjectives(QuestVo[] quests) {
			for (var i = 1; i <= quests.Length; i++) {
				foreach (var quest in quests) {
					if (quest.MetaOrder != i) continue;

					var msg = model.GetText(quest.MetaKey);

					var go = ObjectiveListParent.transform.GetChild(i - 1).gameObject;
					go.GetComponentInChildren<TextMeshProUGUI>().text = " - " + msg;
					if (quest.IsCompleted) {
						go.GetComponentInChildren<TextMeshProUGUI>().text = " - <s>" + msg + "</s><sprite name=ok>";
					}
					go.SetActive(true);
				}
			}
		}

		public void OnBackClick() {
			dispatcher.Dispatch(MapScreenEvent.Back);
		}

		public void OnSettingClick() {
			dispatcher.Dispatch(MapScreenEvent.Setting);
		}
		
		[UsedImplicitly]
		private void Update() {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				dispatcher.Dispatch(MapScreenEvent.Back);
			}
		}

		public IPanelVo vo { get; set; }

		IEventDispatcher IPanelView.dispatcher {
			get { return base.dispatcher; }
		}
	}
}
