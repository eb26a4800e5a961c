/*
 * One skill button with a cooldown cycle. A click, if ready, dispatches the button's SkillType,
 * drains the slider over ActiveTime and refills it over PassiveTime before the button is ready
 * again. Green skills also spend from Count, which the mediator sets, and stop at zero.
 */
using Assets.Scripts.Project.Enums;
using DG.Tweening;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class SkillCounter : EventView
    {
       public Image SliderImage;
       public Color ActiveColor, PassiveColor;
       public float ActiveTime = 5f, PassiveTime = 30f;
       public TextMeshProUGUI CountText;
       public int Count;
       public SkillType SkillType;
       public bool IsReady = true;

       public void Activate()
       {
          // GetComponentsInChildren also returns this object's own Image; Count is shown only for
          // Green, the one skill with limited uses.
          GetComponent<Image>().enabled = true;
          var images = GetComponentsInChildren<Image>();
          if (SkillType == SkillType.Green)
          {
             CountText.gameObject.SetActive(true);
             CountText.text = Count.ToString();
          }
          else
          {
             CountText.gameObject.SetActive(false);
          }
          foreach (var image in images)
          {
             image.enabled = true;
          }
       }
       public void DeActivate()
       {
          GetComponent<Image>().enabled = false;
          var images = GetComponentsInChildren<Image>();

          foreach (var image in images)
          {
             image.enabled = false;
          }
       }

       public void PassiveCooldown()
       {
          SliderImage.color = PassiveColor;
          SliderImage.DOFillAmount(1, PassiveTime).SetEase(Ease.Linear).OnComplete(() => { IsReady = true; });
       }
       
       public void ActiveCooldown()
       {
          SliderImage.color = ActiveColor;
          // With the defaults the slider empties over 5 s in ActiveColor, then PassiveCooldown
          // refills it over 30 s, so the skill is ready again about 35 s after a click.
          SliderImage.DOFillAmount(0,ActiveTime).SetEase(Ease.Linear).OnComplete(PassiveCooldown);
       }

       public void OnClick()
       {
          // Clicks during the cycle are ignored, and a Green skill with Count 0 is refused without
          // starting a cooldown.
          if(!IsReady) return;
          if (SkillType == SkillType.Green)
          {
             if (Count == 0) return;
             Count--;
             CountText.text = Count.ToString();
          }
          IsReady = false;
          dispatcher.Dispatch(SkillCounterEvent.Skill, SkillType);
          ActiveCooldown();
          
       }
    }
}
