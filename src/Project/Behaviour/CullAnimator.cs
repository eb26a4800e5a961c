/*
 * Switches a character's animator, listed behaviours, colliders and nav agent on or off to match
 * whether this object's skinned mesh is visible to any camera. Unity's visibility callbacks call
 * SetValue(), which reads the renderer's isVisible each time. SetValue(bool) applies a given state
 * directly instead.
 */
using Assets.Scripts.Project.Entity.Enemy;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Behaviour 
{
    public class CullAnimator : MonoBehaviour
    {
        private Animator _animator;
        /// <summary>
        /// Entries that implement ISensor are activated or deactivated rather than toggled through
        /// enabled; null entries are skipped.
        /// </summary>
        public MonoBehaviour[] List;
        /// <summary>
        /// When true, becoming invisible leaves everything switched on.
        /// </summary>
        public bool DontHide;
        public Collider[] ColliderList;
        public NavMeshAgent Agent;
        private SkinnedMeshRenderer _renderer;
        /// <summary>
        /// Counts OnBecameInvisible calls. The first call is ignored, so only the second and later
        /// invisible events switch things off.
        /// </summary>
        private int _count;

        [UsedImplicitly]
        private void Start()
        {
            _count = 0;
            SetValue();
        }

        public void SetValue()
        {
            // The animator is searched for under the parent, so it may sit on a sibling object
            // rather than below this one.
            _animator = transform.parent.GetComponentInChildren<Animator>();
            _renderer = GetComponent<SkinnedMeshRenderer>();

            _animator.enabled = _renderer.isVisible;

            foreach (var item in List)
            {
                if(item == null)
                    continue;
                if (item is ISensor)
                {
                    if (_renderer.isVisible)
                        (item as ISensor).Activate();
                    else
                        (item as ISensor).Deactivate();
                }
                else
                    item.enabled = _renderer.isVisible;
            }

            foreach (var item in ColliderList)
            {
                item.enabled = _renderer.isVisible;
            }

            if (Agent != null)
            {
                Agent.enabled = _renderer.isVisible;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this does not look up _animator, so Start or
        /// SetValue() must have run first.
        /// </summary>
        public void SetValue(bool active)
        {
            _animator.enabled = active;

            foreach (var item in List)
            {
                if (item == null)
                    continue;
                if (item is ISensor)
                {
                    if (active)
                        (item as ISensor).Activate();
                    else
                        (item as ISensor).Deactivate();
                }
                else
                    item.enabled = active;
            }

            foreach (var item in ColliderList)
            {
                item.enabled = active;
            }

            if (Agent != null)
            {
                Agent.enabled = active;
            }
        }

        [UsedImplicitly]
        private void OnBecameInvisible()
        {
            _count++;

            if (!DontHide && _count > 1)
                SetValue();
        }

        [UsedImplicitly]
        private void OnBecameVisible()
        {
            SetValue();
        }
    }
}
