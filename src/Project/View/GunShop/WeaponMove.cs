/*
 * Runs a gun-shop weapon carousel that spins about its local z axis while the pointer drags over a
 * collider tagged "UiSlot". On release it is flung by the recent angular change, snapped to 22.5°
 * steps and kept on an occupied slot. UpdateSlots places every weapon image on its slot transform
 * and scales it by distance from slot 0. It also fills the name, skill icon, stat bars and action
 * button for the image whose SlotId equals _comingSlot. OnButtonClick then dispatches Buy or Equip
 * according to the button sprite that UpdateSlots chose.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Trooper;
using DG.Tweening;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Scripts.Project.View.GunShop
{
    public class WeaponMove : ModelView
    {
        /// <summary>
        /// Yaw in degrees, seen from this object, of the ray hit when the press began; the
        /// reference the drag is measured against.
        /// </summary>
        private float _startAngle;
        private float _lastAngle; 
        /// <summary>
        /// Local z rotation at the moment of the press, so the drag offset is added to where the
        /// carousel already was.
        /// </summary>
        private float _firstAngle;
        private float _stopAngle;
        /// <summary>
        /// Sixteen steps make a full turn, which is why slot arithmetic below works modulo 16.
        /// </summary>
        private const float AngleStep = 22.5f;
        /// <summary>
        /// Index of the slot the carousel rests on, or will rest on once a throw ends; that slot's
        /// weapon is shown as selected.
        /// </summary>
        private int _comingSlot;
        /// <summary>
        /// World position of slot 0, set in Init; UpdateSlots scales images by their distance from
        /// it.
        /// </summary>
        private Vector3 _heroPos;
        public Transform[] WeaponSlots;
        public PlayerTrooperVo PlayerTrooper;
        public string CurrentWeaponMetaKey;
        public List<Transform> WeaponsImage;
        public Sprite[] SkillSprites;
        public Sprite[] ButtonSprites;
        public Material[] Materials;
        public GameObject SkillImage;
        public GameObject Bars;

        /// <summary>
        /// Up to five recent drag yaws, newest first. The last entry is the oldest, and Throw
        /// measures its fling from it.
        /// </summary>
        private List<float> _touchList;
        public Image[] Fills1;
        public Image[] Fills2;

        public TextMeshProUGUI WeaponName;
        public TextMeshProUGUI BarTexts;
        public TextMeshProUGUI ButtonText;
        public TextMeshProUGUI UnlockLevelText;
        
        private string _color;
        private string _descriptionText;

        public Button SingleButton;

        private RaycastHit _hit;
        private Ray _ray;
        private bool _moveActive;

        public ShopItemView SelectedWeapon;

        public void Init()
        {
            // Must be read before UpdateSlots, which uses it for perspective scaling.
            _heroPos = WeaponSlots[0].transform.position;
            UpdateSlots();
            foreach (Transform image in WeaponsImage)
            {
                var slotId = image.GetComponent<ShopItemView>().SlotId;
                // SlotId 100 marks an image that is never placed; slot 0 keeps its scale and skips
                // the pop-in.
                if (slotId != 100 && slotId != 0)
                {
                    var value = image.localScale;
                    image.localScale = Vector3.zero;
                    // Each image grows back to its own scale, staggered by slot: slot 3 starts
                    // after (3-1)*0.05 = 0.1 s.
                    image.DOScale(value,0.5f).SetEase(Ease.OutBack).SetDelay((slotId-1)*0.05f);
                }
                
            }
            WeaponName.transform.localScale = Vector3.zero;
            WeaponName.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack).SetDelay(0.5f);
            
            SingleButton.transform.localScale = Vector3.zero;
            SingleButton.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack).SetDelay(0.6f);
        }

        /// <summary>
        /// Full-bar references for the stat fills: damage 350 fills 0.2 + 0.8*350/700 = 0.6, range
        /// 0.6 fills 0.5, attack speed 0.25 fills 1 - 0.25 = 0.75.
        /// </summary>
        private const float AttackMax = 700;
        private const float RangeMax = 1.2f;
        private const float AccuracyMax = 1;

        private const float Tweentime = 0.5f;

        [UsedImplicitly]
        private void Update()
        {
            // Release is tested first, so the release frame stops the drag and throws before the
            // early return below.
            if (Input.GetMouseButtonUp(0))
            {
                _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out _hit, 100))
                {
                    _moveActive = false;
                    // _touchList is null until a press has hit a collider; the exception that
                    // follows is logged as a warning instead of escaping Update.
                    _stopAngle = float.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position).eulerAngles.y, 3).ToString());
                    try
                    {
                        if (_touchList.Count != 0)
                        {
                            // The signed angle from the oldest kept drag yaw to the release yaw
                            // acts as the fling speed.
                            Throw(Mathf.DeltaAngle(_touchList[_touchList.Count-1], _stopAngle));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning(e);
                    }
                    
                }
            }
            else if(Input.GetMouseButton(0))
            {
                // Holding the button kills any running throw tween, so a new grab stops the spin
                // immediately.
                transform.DOKill();
                if (_moveActive)
                {
                    _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(_ray, out _hit, 100))
                    {
                        // The drag stays live only while the ray keeps landing on a "UiSlot"
                        // collider; once it slips off, rotation stops until the next press.
                        _moveActive = _hit.transform.tag == "UiSlot";
                    }
                }
            }
            
            if (Input.GetMouseButtonDown(0))
            {
                _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out _hit, 100))
                {                    
                    _moveActive = _hit.transform.tag == "UiSlot";
                    SkillImage.gameObject.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
                    // A fresh history per press, so a throw never uses yaws from an earlier drag.
                    _touchList = new List<float>();
                    _startAngle = float.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position).eulerAngles.y, 3).ToString());

                    _firstAngle = gameObject.transform.localEulerAngles.z;
                }
            } 
            
            if (!_moveActive)
            {
                return;
            }

            // _hit holds the most recent successful raycast; when this frame's ray misses, the
            // previous hit point is reused.
            _lastAngle = float.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position).eulerAngles.y, 3).ToString());
            _touchList.Insert(0, float.Parse(_lastAngle.ToString()));
            if (_touchList.Count>5)
            {
                _touchList.RemoveAt(_touchList.Count-1);
            }
            
            // DeltaAngle(current, start) wraps to ±180. Example: start 30, current 50 gives -20,
            // so z becomes _firstAngle - 20.
            gameObject.transform.localEulerAngles = new Vector3(0, 0, _firstAngle + Mathf.DeltaAngle(_lastAngle, _startAngle));
            UpdateSlots();
            
        }

        private void Throw(float speedAngle)
        {
            SkillImage.gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).SetDelay(0.3f);
            // The fling overshoots threefold. Example: z 40, speedAngle 10 gives 10, which
            // CheckSnap turns into 0.
            _finalRot = gameObject.transform.localEulerAngles.z - speedAngle * 3;
            
            CheckSnap();
            FindComingSlot();
            // Snap, slot lookup and empty-slot clamp must run in this order, since each reads
            // _finalRot as the previous one left it.
            CheckEmptySlots(speedAngle);
            
            
            // LocalAxisAdd rotates by the difference from the current z. Longer flings tween
            // longer, e.g. 0.2 + |10*0.05| = 0.7 s, and UpdateSlots runs every tween frame.
            transform.DORotate(new Vector3(0,0,_finalRot- gameObject.transform.localEulerAngles.z), 0.2f+Mathf.Abs(speedAngle*0.05f), RotateMode.LocalAxisAdd).SetEase(Ease.OutBack).OnUpdate(UpdateSlots);
        }

        private void CheckSnap()
        {
            // Rounds to the nearest multiple of 22.5. For negative values C# % returns a negative
            // remainder, so they always take this branch and round toward zero: -15 becomes 0.
            if (_finalRot % AngleStep < 11.25f)
            {
                _finalRot -= (_finalRot % AngleStep);
            }
            else
            {
                _finalRot += (AngleStep - _finalRot % AngleStep);
            }
        }

        private void FindComingSlot()
        {
            // Adding 1080 keeps the dividend positive for rotations down to -1080. The step index
            // is then shifted back by two: 45° is step 2, and (2 + 14) % 16 = 0, so slot 0.
            _comingSlot = (int) ((Math.Floor(((_finalRot + 1080) % 360) / AngleStep) + 16 - 2) % 16);
        }

        private void CheckEmptySlots(float speedAngle)
        {
            // Slots past the last weapon index hold nothing, so the target is moved onto an
            // occupied slot.
            if (_comingSlot <= WeaponsImage.Count-1)
            {
                return;
            }
            if (speedAngle<0)
            {
                // A negative fling goes forward and wraps to slot 0. Example: slot 14 adds 2 steps
                // (45°), since each +22.5° raises the slot by one.
                _finalRot += (16 - _comingSlot) * AngleStep;
                _comingSlot = 0;
            }
            else
            {
                // A positive fling steps back to the last weapon. With 4 weapons, slot 6 subtracts
                // 3 steps and lands on slot 3.
                _finalRot -= (_comingSlot - (WeaponsImage.Count-1)) * AngleStep;
                _comingSlot = WeaponsImage.Count-1;
            }
        }

        public void UpdateWeaponSkill(SkillType skillType)
        {
            var image = SkillImage.GetComponent<Image>();
            // Blue, Green and Red map to sprites 0, 1 and 2; any other value leaves the current
            // sprite.
            if (skillType==SkillType.Blue)
            {
                image.sprite = SkillSprites[0];
            }
            if (skillType == SkillType.Green)
            {
                image.sprite = SkillSprites[1];
            }
            if (skillType == SkillType.Red)
            {
                image.sprite = SkillSprites[2];
            }
            
            
        }
        
        public void OnButtonClick()
        {
            // The action is chosen by comparing the sprite reference UpdateSlots assigned. Sprite
            // 0 means buy and sprite 1 means equip; the locked (3) and equipped (2) sprites do
            // nothing.
            if (SingleButton.GetComponent<Image>().sprite == ButtonSprites[0])
            {
                // Buy carries the selected weapon, while Equip carries no payload.
                dispatcher.Dispatch(ShopEvent.Buy, SelectedWeapon);
                UpdateSlots();
            }
            else if (SingleButton.GetComponent<Image>().sprite == ButtonSprites[1])
            {
                dispatcher.Dispatch(ShopEvent.Equip);
                UpdateSlots();
            }
        }

        public void UpdateSlots()
        {
            foreach (Transform image in WeaponsImage)
            {
                var slotId = image.GetComponent<ShopItemView>().SlotId;
                // Images with SlotId 100 are not moved or scaled.
                if (slotId != 100)
                {
                    // The icon is re-enabled for every placed image; only the branch below for an
                    // empty coming slot hides it again.
                    SkillImage.SetActive(true);                  
                    image.transform.position = WeaponSlots[slotId].position;
                    if (slotId == _comingSlot)
                    {                        
                        SingleButton.gameObject.SetActive(true);
                        SkillImage.SetActive(true);
                        BarTexts.gameObject.SetActive(true);
                        Bars.gameObject.SetActive(true);
                        WeaponName.gameObject.SetActive(true);
                        SelectedWeapon = image.GetComponent<ShopItemView>();
                        WeaponName.text = SelectedWeapon.Name;
                        var skillType = SelectedWeapon.SkillType;
                        UpdateWeaponSkill(skillType);

                        // Any skill type other than Blue or Green gets the red tint.
                        if (skillType == SkillType.Blue)
                        {
                            _color = "#86C0FF";
                        }
                        else if (skillType == SkillType.Green)
                        {
                            _color = "#86ff8f";
                        }
                        else
                        {
                            _color = "#ff9595";
                        }

                        UnlockLevelText.text = string.Empty;
                        // The button states take priority in order: locked, already equipped
                        // (MetaKey matches), not owned (InventoryCount 0), then owned.
                        if (SelectedWeapon.IsLocked)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[3];
                            SingleButton.interactable = false;
                            _descriptionText = model.GetText("Locked");
                            ButtonText.text = _descriptionText;
                            ButtonText.fontMaterial = Materials[2];
                            
                            _descriptionText = model.GetText("UnlockLevel");
                            // The "UnlockLevel" text must hold format slots for the color and the
                            // level.
                            _descriptionText = string.Format(_descriptionText, _color, SelectedWeapon.UnlockLevel);
                            UnlockLevelText.text = _descriptionText;
                        }
                        else if (SelectedWeapon.MetaKey == CurrentWeaponMetaKey)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[2];
                            SingleButton.interactable = false;
                            _descriptionText = model.GetText("Equipped");
                            ButtonText.text = _descriptionText;
                            ButtonText.fontMaterial = Materials[2];
                        }
                        else if (SelectedWeapon.InventoryCount == 0)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[0];
                            SingleButton.interactable = true;
                            ButtonText.text = SelectedWeapon.Price;
                            ButtonText.fontMaterial = Materials[0];
                            
                        }
                        else
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[1];
                            SingleButton.interactable = true;
                            _descriptionText = model.GetText("Equip");
                            ButtonText.text = _descriptionText;
                            ButtonText.fontMaterial = Materials[1];
                        }

                        
                        var descriptionText = model.GetText("WeaponInfo");
                        
                        // The "WeaponInfo" text takes six arguments: a color before each of
                        // damage, range and attack speed.
                        descriptionText = string.Format(descriptionText, _color, SelectedWeapon.Damage, _color, SelectedWeapon.Range, _color, SelectedWeapon.AttackSpeed);


                        BarTexts.text = descriptionText;
                        
                        
                        // Stats arrive as strings and are parsed with the current culture's number
                        // format.
                        var damage = float.Parse(SelectedWeapon.Damage);
                        var range = float.Parse(SelectedWeapon.Range);
                        var attackSpeed = float.Parse(SelectedWeapon.AttackSpeed);

                        Fills1[0].DOFillAmount(0.2f + 0.8f * damage / AttackMax, Tweentime);
                        Fills1[1].DOFillAmount(range/RangeMax, Tweentime);
                        Fills1[2].DOFillAmount(1-attackSpeed/AccuracyMax, Tweentime);

                        // The second bar set is cleared first, so a bonus from a previously
                        // selected weapon does not linger.
                        Fills2[0].DOFillAmount(0, Tweentime);
                        Fills2[1].DOFillAmount(0, Tweentime);
                        Fills2[2].DOFillAmount(0, Tweentime);

                        
                        if (PlayerTrooper.Trooper.SkillType == SelectedWeapon.SkillType)
                        {
                            // When the trooper's skill matches the weapon's, each stat is
                            // multiplied by its skill value. Example: damage 350 at 1.2 gives 420,
                            // so the bonus bar fills 0.2 + 0.8*0.6 = 0.68.
                            damage *= PlayerTrooper.GetSkillValue(SkillValueType.Attack);
                            range *= PlayerTrooper.GetSkillValue(SkillValueType.Range);
                            attackSpeed *= PlayerTrooper.GetSkillValue(SkillValueType.Accuracy);
                            
                            Fills2[0].DOFillAmount(0.2f + 0.8f * damage / AttackMax, Tweentime);
                            Fills2[1].DOFillAmount(range / RangeMax, Tweentime);
                            Fills2[2].DOFillAmount(1-attackSpeed / AccuracyMax, Tweentime);
                        }

                    }

                    else if (_comingSlot >= WeaponsImage.Count)
                    {
                        SingleButton.gameObject.SetActive(false);
                        SkillImage.SetActive(false);
                        BarTexts.gameObject.SetActive(false);
                        Bars.gameObject.SetActive(false);
                        WeaponName.gameObject.SetActive(false);
                    }

                    //Scaling weapon for perspective mode
                    if (Vector3.Distance(image.transform.position, _heroPos) < 15f)
                    {
                        if (image.transform.position.z < _heroPos.z)
                            image.transform.localScale = Vector3.one * (1- Vector3.Distance(image.transform.position, _heroPos)/ 15f);
                        else
                            image.transform.localScale = Vector3.one * (0.5f+0.5f*(1-Vector3.Distance(image.transform.position, _heroPos) / 15f));
                        
                    }
                    else if (image.transform.position.z < _heroPos.z)
                        image.transform.localScale = Vector3.zero;
                    else
                        image.transform.localScale = Vector3.one*0.5f;
                }

                else if (_comingSlot >= WeaponsImage.Count)
                {

                    SingleButton.gameObject.SetActive(false);
                    SkillImage.SetActive(false);
                    BarTexts.gameObject.SetActive(false);
                    Bars.gameObject.SetActive(false);
                    WeaponName.gameObject.SetActive(false);
                }
                
                
            }




        }

        /// <summary>
        /// Target z rotation set by Throw, adjusted by CheckSnap and CheckEmptySlots, and read by
        /// FindComingSlot.
        /// </summary>
        private float _finalRot;
        
    }
}
