/*
 * Unity MonoBehaviour whose Start method has an empty body, so it adds no behaviour.
 */
using UnityEngine;

namespace Assets.Tests.Service.Scripts
{
	public class ToolsTestBootstrap : MonoBehaviour
	{
		private void Start()
		{
		}
	}
}
