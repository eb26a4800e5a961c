/*
 * Pools floating text labels that rise above a point in the world and fade out. Pool must run
 * first: it fills a static queue with instances loaded from Resources, parks them under the pool
 * manager and finds the level camera. Get takes a label from the queue, sets its text and colour,
 * and starts tweens that lift it and fade it, then hand it back through Return. While a label is
 * active it turns toward the level camera every frame.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using System.Collections.Generic;
    using System.Text;
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using TMPro;
    using UnityEngine;
    using DG.Tweening;
    using UnityEngine.UI;

    public class ScoreFlyer : MonoBehaviour
    {
        /// <summary>
        /// Local position used to park idle labels under the pool manager.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000f;
        private static Transform _poolableManager;
        private const string PoolName = "ScoreFlyer";
        /// <summary>
        /// Shared by all labels; calling Get before Pool finds it null and throws.
        /// </summary>
        private static Queue<GameObject> _pool;
        /// <summary>
        /// One builder is shared by every label and is cleared by setting Length to zero before
        /// each use.
        /// </summary>
        private static StringBuilder _builder = new StringBuilder();

        private static Camera _levelCamera;
        private bool _active;
        
        public TextMeshPro Text;

        public static void Pool(int count)
        {
            // If no object has this name, a warning is logged and the instances end up with no
            // parent, at the scene root.
            GameObject managerObj = GameObject.Find("PoolableManager");

            if (managerObj != null)
            {
                _poolableManager = managerObj.transform;
            }
            else
            {
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");
            }

            _pool = new Queue<GameObject>();

            for (int i = 0; i < count; i++)
            {
                GameObject buffer = Resources.Load<GameObject>("Poolable/ScoreFlyer");
                GameObject obj = Instantiate(buffer);
                obj.name = PoolName;
                obj.transform.SetParent(_poolableManager);
                obj.transform.localPosition = SleepPosition;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                // Disabled so idle labels get no Update calls.
                obj.GetComponent<ScoreFlyer>().enabled = false;
                _pool.Enqueue(obj);
            }

            // Takes the first camera whose parent is named LevelCamera. Cameras with no parent are
            // skipped.
            Camera[] allCameras = Camera.allCameras;
            // Takes the first camera whose parent is named LevelCamera. Cameras with no parent
            // are skipped.
            foreach (Camera cam in allCameras)
            {
                if (cam.transform.parent != null && cam.transform.parent.gameObject.name == "LevelCamera")
                {
                    _levelCamera = cam;
                    break;
                }
            }
        }

        public static GameObject Get(Transform origin, int score)
        {
            // An empty pool returns null, so callers have to check the result before using it.
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }

            GameObject result = _pool.Dequeue();
            result.GetComponent<ScoreFlyer>().enabled = true;
            // The component is enabled before Wake so that Update runs once Setup sets _active.
            result.GetComponent<ScoreFlyer>().Wake(origin, score);

            return result;
        }

        public static GameObject Get(Transform origin, string txt, bool addPlus = true)
        {
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }

            GameObject result = _pool.Dequeue();
            result.GetComponent<ScoreFlyer>().enabled = true;
            result.GetComponent<ScoreFlyer>().Wake(origin, txt, addPlus);
            return result;
        }

        public static void Return(GameObject used)
        {
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            used.GetComponent<ScoreFlyer>().enabled = false;
            _pool.Enqueue(used);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (!_active)
            {
                return;
            }

            // Relies on Pool having found a camera whose parent is named LevelCamera.
            transform.LookAt(_levelCamera.transform.position);
        }

        private void Remove()
        {
            _active = false;
            Return(gameObject);
        }

        public void Wake(Transform origin, int score)
        {
            // Zero takes the else branch: 5 shows "+5" in green, 0 shows "0" in red and -3 shows
            // "-3" in red.
            if (score > 0)
            {
                _builder.Length = 0;
                _builder.Append("+");
                _builder.Append(score);
                Text.text = _builder.ToString();
                Text.color = Color.green;
            }
            else
            {
                Text.text = score.ToString();
                Text.color = Color.red;
            }

            Setup(origin);
        }

        public void Wake(Transform origin, string txt, bool addPlus)
        {
            _builder.Length = 0;
            // This overload always uses green; addPlus only decides the leading plus sign.
            _builder.Append(addPlus ? "+" : string.Empty);
            _builder.Append(txt);
            Text.text = _builder.ToString();
            Text.color = Color.green;
            Setup(origin);
        }

        private void Setup(Transform origin)
        {
            // Starts four units above the origin and is detached so it no longer follows the
            // origin.
            Vector3 pos = origin.position;
            pos.y += 4f;
            transform.position = pos;
            transform.SetParent(null);
            _active = true;

            // The one-second fade starts after a one-second delay, so it ends with the two-second
            // rise, whose completion returns the label to the pool.
            Text.DOFade(0f, 1f).SetDelay(1f);
            transform.DOMoveY(transform.position.y + 4f, 2f).OnComplete(Remove);
        }
    }
}
