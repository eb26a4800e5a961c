using Assets.Scripts.Project.Model;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine.Audio;

namespace Assets.Scripts.Project.Context
{
    /// <summary>
    /// The root object of the main scene. Its context is mapped on Awake, so the scene's views
    /// register with it as they wake, and launched on Start. It hands the context what the scene
    /// holds: the audio mixer the level commands route sound effects through.
    /// </summary>
    public class MainContextView : ContextView
    {
        public AudioMixer Mixer;

        private void Awake()
        {
            var mainContext = new MainContext(this, ContextStartupFlags.MANUAL_LAUNCH);
            context = mainContext;
            mainContext.injectionBinder.GetInstance<IGameModel>().Mixer = Mixer;
        }

        private void Start()
        {
            context.Launch();
        }
    }
}
