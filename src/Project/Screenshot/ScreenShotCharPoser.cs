/*
 * On each frame, drives the child Animator from the first set flag, checked in the order SelamVer,
 * Geberik, AtesEt, kostur.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Screenshot
{
    public class ScreenShotCharPoser : MonoBehaviour
    {
        private Animator _animator;

        // Use this for initialization
        void Start()
        {
            _animator = GetComponentInChildren<Animator>();
        }
        public bool SelamVer;
        public bool Geberik;
        public bool AtesEt;
        public bool kostur;

        // Update is called once per frame
        void Update()
        {
            // Nothing here clears the flags, so the chosen trigger or parameter is set again on
            // every frame.
            if (SelamVer) _animator.SetTrigger("Greet");
            else if (Geberik) _animator.SetBool("Die", true);
            else if (AtesEt) _animator.SetBool("Shoot", true);
            else if (kostur) _animator.SetFloat("Speed", 0.5f);
        }
    }
}
