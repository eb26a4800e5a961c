/*
 * Sensor contract with a Camera, a list of target GameObjects, setup and toggle methods, and
 * Alert, whose self flag defaults to false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy
{
	
public interface ISensor 
	{
		Camera Camera { get; set; }
		List<GameObject> Targets { get; set; }
		void Init();
		void Reset();
		void Activate();
		void Deactivate();
		void Alert(bool self = false);
	}
}
