/*
 * At start, removes the PcInputManager component from the assigned InputManager object. In the
 * scene view, it draws a green wire sphere of radius 2 at its position.
 */
using Assets.Scripts.Project.Manager;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Trooper
{
	public class TrooperSpawner : EventView
	{
		public GameObject TrooperTemplate;
		public GameObject InputManager;

		protected override void Start()
		{
			base.Start();
			Destroy(InputManager.GetComponent<PcInputManager>());
		}
		
		[UsedImplicitly]
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, 2f);
		}
	}
}
