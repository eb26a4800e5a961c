/*
 * Plays a timed level-up sequence on this panel. Come resets every element, then schedules DOTween
 * tweens with fixed delays plus one realtime coroutine. The profile scales in at 1.5s, and the
 * experience slider fills from 7 to 27 while the profile shakes. The label and title switch at
 * 3.5s, rewards pop in one by one from 4.5s, and the profile starts bobbing at 5.5s. The confirm
 * button appears last. Every tween uses SetUpdate(true), so the whole sequence runs independent of
 * Time.timeScale.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Project.View.LevelUp{
  public class LevelUpScreenView : ModelView, IPanelView {

    public RectTransform Profile;

    public RectTransform Shadow;

    public RectTransform Rewards;

    public RectTransform Confirm;

    public TextMeshProUGUI LevelLabel;

    public TextMeshProUGUI Title;

    public Image ProfileImage;

    public int CurrentLevel;

    public void Come() {
        ResetAll();
        SetWings(1.5f);
        ExpBarFX(1.5f);
        StartCoroutine(ExpBarFXcomplete(3.5f));
        OpenRewards(4.5f);
        FlyWings(5.5f);
        // The confirm delay grows with the reward count: with 3 rewards it is 4.5 + 3 × 0.2 + 0.7
        // + 0.5 = 6.3s.
        SetConfirmEnable(4.5f + Rewards.transform.childCount * 0.2f + 0.7f + 0.5f);
    }
    private void ResetAll() {
        Title.transform.localScale = Vector3.zero;
        // Shows the previous level until ExpBarFXcomplete writes CurrentLevel at 3.5s.
        LevelLabel.text = (CurrentLevel - 1).ToString();
        Profile.GetComponentInChildren<Slider>().value = 7f;
        foreach (Transform child in Rewards) child.localScale = Vector3.zero;
    }
    private void SetWings(float time) {
        Profile.transform.localScale = Vector3.zero;
        Profile.DOScale(2f, 0.8f).SetDelay(time).SetEase(Ease.OutBack)
               .SetUpdate(true);
        Profile.DOAnchorPosY(0f, 0.8f).SetDelay(time).SetUpdate(true);
        Shadow.transform.localScale = Vector3.zero;
        Shadow.DOScale(0.8f, 0.8f).SetDelay(time).SetEase(Ease.OutBack)
              .SetUpdate(true);
    }

    public void PlayMusic() {
        dispatcher.Dispatch(LevelUpScreenEvent.PlayMusic);
    }
    private void ExpBarFX(float time) {
        var counter = 7f;
        // Tweens a local counter from 7 to 27 over 2s and copies it into the slider on each
        // update. With time 1.5 it ends at 3.5s, the same moment the coroutine switches the label,
        // and it then dispatches PlayMusic.
        DOTween.To(() => counter, x => counter = x, 27f, 2f).OnUpdate(() => {
                   Profile.GetComponentInChildren<Slider>().value = counter;
               })
               .SetDelay(time).SetUpdate(true).SetEase(Ease.InQuint)
               .OnComplete(PlayMusic);
        Profile.DOShakePosition(1, 5, 20, 90, false, false).SetDelay(time + 1f)
               .SetUpdate(true).SetEase(Ease.InQuint);
    }

    private IEnumerator ExpBarFXcomplete(float v) {
        // A realtime wait keeps this step in time with the unscaled tweens.
        yield return new WaitForSecondsRealtime(v);
        LevelLabel.text = CurrentLevel.ToString();
        Title.DOScale(1, 0.8f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    private void OpenRewards(float time) {
        // Child i starts at time + i × 0.5, so three rewards start at 4.5, 5.0 and 5.5s.
        for (var i = 0; i < Rewards.transform.childCount; i++)
            Rewards.GetChild(i).DOScale(1, 0.7f).SetUpdate(true).SetEase(Ease.OutBack)
                   .SetDelay(time + i * 0.5f);
    }
    private void FlyWings(float time) {
        Profile.DOAnchorPosY(40f, 1.5f).SetDelay(time).SetUpdate(true).SetEase(Ease.OutQuad);
        // Starts after the 1.5s rise has ended and loops forever, swinging the profile between 40
        // and 0 while the shadow shrinks and grows with it.
        Profile.DOAnchorPosY(0f, 1.5f).SetDelay(time + 2f).SetUpdate(true)
               .SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        Shadow.DOScale(0.5f, 1.5f).SetDelay(time).SetUpdate(true).SetEase(Ease.OutQuad);
        Shadow.DOScale(0.8f, 1.5f).SetDelay(time + 2f).SetUpdate(true).
               SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    private void SetConfirmEnable(float time) {
        Confirm.transform.localScale = Vector3.zero;
        Confirm.DOScale(1, 0.8f).SetDelay(time).SetUpdate(true).SetEase(Ease.OutBack);
    }

    public void OnConfirmClick() { dispatcher.Dispatch(LevelUpScreenEvent.Confirm); }
    #region "IPanelView
    public IPanelVo vo { get; set; }
    #endregion
}
}
