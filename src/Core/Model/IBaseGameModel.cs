/*
 * Base game model contract with Reset and a settable Unity AudioMixer.
 */
using UnityEngine.Audio;

namespace Assets.Scripts.Core.Model
{
	public interface IBaseGameModel
	{
        void Reset();
        AudioMixer Mixer { get; set; }
	}
}
