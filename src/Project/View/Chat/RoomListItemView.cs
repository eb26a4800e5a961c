/*
 * Shows one chat room row: its name, its user count, and a selected or unselected look with a
 * matching name colour. Assigning Vo redraws the row, and a click is reported to
 * RoomListItemMediator only for a room that is not already selected.
 */
using Assets.Scripts.Project.Model.View;
using strange.extensions.mediation.impl;
using Service.Room;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Project.View.Chat
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public class RoomListItemView : EventView
	{
		public TextMeshProUGUI Name;
		public GameObject SelectedImage;
		public GameObject NotSelectedImage;
		public TextMeshProUGUI UserCount;
		public string Key;
		public Color32 _selectedColor;
		public Color32 _notSelectedColor;

		private MelsalinRoom _vo;

		public MelsalinRoom Vo
		{
			get => _vo;
			set
			{
				_vo = value;
				SetView();
			}
		}

		public void OnClick()
		{
			// Clicking the room you are already in raises no event, so no JoinRoom is sent for it.
			if (!_vo.Selected) dispatcher.Dispatch(RoomListItemEvent.Clicked);
		}

		public void SetView()
		{
			CheckIfSelected();
			// Key is copied from the room so the mediator can read it when the click arrives.
			Key = _vo.MetaKey;
			Name.text = _vo.RoomName;
			UserCount.text = _vo.UserCount.ToString();
		}

		private void CheckIfSelected()
		{
			if (_vo.Selected)
			{
				SelectedImage.SetActive(true);
				NotSelectedImage.SetActive(false);
				Name.color = _selectedColor;
			}
			else
			{
				SelectedImage.SetActive(false);
				NotSelectedImage.SetActive(true);
				Name.color = _notSelectedColor;
			}
		}
	}
}
