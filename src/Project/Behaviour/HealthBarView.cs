/*
 * Shows a world-space health bar that scales along x with the normalised health it is given. While
 * shown, it faces the level camera, and it hides itself two seconds after the last update. The
 * component starts disabled, so Update does not run until Health is set.
 */
using Assets.Scripts.Project.Entity.Level;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour 
{
    public class HealthBarView : MonoBehaviour
    {
        private bool _active;
        private float Duration = 2f;
        private Coroutine _hideRoutine;

        public MeshRenderer BarRenderer;

        public float Health
        {
            set
            {
                var scale = Vector3.one;
                // Only the x scale carries health: 0.4 gives a bar at 40% width, and y and z are
                // reset to 1.
                scale.x = value;

                transform.localScale = scale;

                _active = true;
                BarRenderer.enabled = true;
                enabled = true;
                // Restarting the hide timer on each update keeps the bar up until 2 seconds after
                // the latest change.
                if (_hideRoutine != null)
                    StopCoroutine(_hideRoutine);
                _hideRoutine = StartCoroutine(Hide());
            }
        }

        private void Loger(Vector3 scaleX)
        {
            Debug.Log(scaleX.x);
            Debug.Log(scaleX);
        }

        [UsedImplicitly]
        private void Start ()
        {
            BarRenderer.enabled = false;
            enabled = false;
        }
	
        [UsedImplicitly]
        private void Update ()
        {
            if(!_active)
                return;
            if(LevelCamera.main==null)
                return;

            transform.rotation = LevelCamera.main.transform.rotation;
        }

        private System.Collections.IEnumerator Hide()
        {
            yield return new WaitForSeconds(Duration);
            _active = false;
            BarRenderer.enabled = false;
            enabled = false;
        }
    }
}
