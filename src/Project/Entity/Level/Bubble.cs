/*
 * Keeps a pool of floating text bubbles loaded from the "Poolable/Bubble" resource. Pool must run
 * first, because it creates the queue that Get and Return use. It also finds the pool parent and
 * the level camera. Get wakes a pooled bubble above a transform, scales it in and starts a timer
 * that returns it to the pool. While a bubble is active, Update keeps it facing the level camera.
 */
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class Bubble : MonoBehaviour
    {
        private static Transform _poolableManager;
        /// <summary>
        /// Idle bubbles are parked at this local offset under the pool manager, far from the
        /// playing area.
        /// </summary>
        static readonly Vector3 SleepPosition = Vector3.one * 1000f;
        const string PoolName = "Bubble";
        static System.Collections.Generic.Queue<GameObject> _pool;
        public  TextMeshPro Text;
        private Transform target;
        private bool _active;
        private static Camera _levelCamera;

        public static void Pool(int count)
        {
            // If no PoolableManager object is found, only a warning is logged. The bubbles are
            // then parented to nothing.
            var poolableManagerObject = GameObject.Find("PoolableManager");
            if (poolableManagerObject != null)
            {
                _poolableManager = poolableManagerObject.transform;
            }
            else
            {
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");
            }

            // Each call replaces the queue with a new one, so objects from an earlier call are no
            // longer in the pool.
            _pool = new System.Collections.Generic.Queue<GameObject>();
            for (var i = 0; i < count; i++)
            {
                var res = Resources.Load<GameObject>("Poolable/Bubble");
                var obj = Instantiate(res);
                obj.name = PoolName;
                obj.transform.SetParent(_poolableManager);
                obj.transform.localPosition = SleepPosition;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _pool.Enqueue(obj);
            }

            var cams = Camera.allCameras;
            foreach (var cam in cams)
            {
                // Picks the first camera whose parent is named "LevelCamera"; cameras with no
                // parent are skipped.
                if (cam.transform.parent != null && cam.transform.parent.gameObject.name == "LevelCamera")
                {
                    _levelCamera = cam;
                    break;
                }
            }
        }

        public static GameObject Get(Transform origin, string txt ,float time = 1.0f, float scaleFactor = 1f)
        {
            // When the pool is empty, Get logs a warning and returns null instead of creating a
            // bubble, so callers must handle null.
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }
        
            var dequeued = _pool.Dequeue();
            // Wake is started before the object is returned, so the caller gets a bubble that is
            // already positioned and animating.
            dequeued.GetComponent<Bubble>().Wake(origin, txt, time,scaleFactor);
            return dequeued;
        }

        public static void Return(GameObject used)
        {
            // Resets the parent, position, rotation and scale so that the next Wake starts from a
            // known state.
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        private void Update()
        {
            if (!_active)
                return;
            // Turns the bubble toward the level camera every frame so the text stays readable.
            transform.LookAt(_levelCamera.transform.position);
        
        }

        private void Remove()
        {
            _active = false;
            Return(gameObject);
        }

        private void Wake(Transform origin, string txt, float time, float scaleFactor)
        {
            Text.text = txt;
            // The bubble is placed 4 units above the origin and parented to it, so it follows that
            // transform.
            var pos = origin.position;
            pos.y += 4f;
            transform.localScale = Vector3.zero;
            transform.SetParent(origin);
            transform.position = pos;
            _active = true;
            // The scale starts at zero and grows to scaleFactor over 1 second with an OutBack
            // ease, which overshoots a little and then settles.
            transform.DOScale(Vector3.one *scaleFactor , 1).SetEase(Ease.OutBack);
            StartCoroutine(RemoveTimer(time));
        }

        IEnumerator RemoveTimer(float time)
        {
            // After time seconds the bubble stops facing the camera and goes back into the pool.
            yield return new WaitForSeconds(time);
            _active =false;
            Return(gameObject);
        }
    }
}
