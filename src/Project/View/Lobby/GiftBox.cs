/*
 * Pulses a gift box: Animate squeezes it to 0.8 after 1s, springs it back from 1.3s, and restarts
 * itself on completion, so the pulse never ends on its own. Close and Open kill that loop first,
 * and Open resumes it once the box has grown back.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby {
public class GiftBox : MonoBehaviour {
    public GameObject BoxModel;
    [UsedImplicitly]
    private void Start() { Animate(); }
    public void Animate() {
        transform.DOScale(Vector3.one * 0.8f, 0.3f).SetEase(Ease.InQuad)
                 .SetDelay(1f);
        transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).SetDelay(1.3f)
                 .OnComplete(Animate);
    }
    public void Close() {
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
    }
    public void Open() {
        transform.DOKill();
        transform.DOScale(Vector3.one, 0.9f).SetEase(Ease.OutBack).SetDelay(0.9f)
                 .OnComplete(Animate);
    }
    public void Activate() { BoxModel.SetActive(true); }

    public void DeActivate() { BoxModel.SetActive(false); }
}
}
