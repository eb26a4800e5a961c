/*
 * Types a quest message into a TextMeshPro label one character per 0.01 seconds, then appends a
 * checked or unchecked checkbox sprite depending on the completion flag. After a non-zero Duration
 * it deactivates the GameObject it was given. A new message stops the typing of the previous one
 * and starts again from an empty label.
 */
using System.Collections;
using Assets.Scripts.Project.Manager.Quest;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.Model.Mission
{
    public class QuestListItem : MonoBehaviour
    {
        public TextMeshProUGUI MessageLabel;

        private bool _isCompleted;

        private Coroutine _coroutine;
        private float _duration;

        public void SetMessage(QuestMessage questMessage, GameObject gameO)
        {
            // Stopping the running writer keeps two messages from typing into the label at once.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            MessageLabel.text = string.Empty;

            _coroutine = StartCoroutine(Writer(questMessage.Message, gameO));
            _isCompleted = questMessage.IsCompleted;
            _duration = questMessage.Duration;
        }

        private IEnumerator Writer(string value, GameObject gameO)
        {
            if (value == null)
            {
                yield break;
            }

            foreach (char s in value)
            {
                MessageLabel.text += s;
                yield return new WaitForSeconds(0.01f);
            }

            if (_isCompleted)
            {
                // TextMeshPro rich-text tag that inserts the sprite with this name.
                MessageLabel.text += "<sprite name=checkbox_True>";
            }
            else
            {
                MessageLabel.text += "<sprite name=checkbox_False>";
            }

            // A Duration of 0 leaves the message on screen with no timed hide.
            if (_duration == 0)
            {
                yield break;
            }

            yield return new WaitForSeconds(_duration);

            gameO.SetActive(false);
        }
    }
}
