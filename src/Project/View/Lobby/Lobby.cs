/*
 * Places lobby troopers into slots. Init hides every pooled trooper under LobbyTroopersTransform,
 * and GetTrooper hands out the first inactive one. SetSlot parents that trooper under a random
 * free child of Slots, replacing any occupant. SetAnimation then resets its transform and sets its
 * animator state and item from the slot's LobbySlot. The boxing slot's animator and the BoxMachine
 * are driven by separate calls.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.View.Boxing;
using Assets.Tests.Lobby.Scripts;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby {
public class Lobby : EventView {
    public Transform LobbyTroopersTransform;

    public Transform Slots;

    public Transform BoxingSlot;

    public Camera Camera;

    public BoxMachine box;
    List<int> _filledSlots;
    public void Init() {
        // Must run before the random SetSlot, which reads this list, and it is the only place the
        // list is cleared.
        _filledSlots = new List<int>();
        foreach (Transform troop in LobbyTroopersTransform) troop.gameObject.SetActive(false);
    }
    public void BoxPunch(int score) {
        box.Animate(0, score, 6f, 1f);
        BoxingSlot.GetComponentInChildren<Animator>().SetInteger("state", 8);
    }
    public void SetSlot(GameObject go) {
        int index;
        // Retries until it draws an index not yet recorded, so each call needs at least one slot
        // still unfilled.
        do { index = Random.Range(0, Slots.childCount); }
        while (_filledSlots.Contains(index));
        _filledSlots.Add(index);
        var slot = Slots.GetChild(index);
        // Replaces the slot's current occupant with the new trooper.
        if (slot.childCount > 0) Destroy(slot.GetChild(0).gameObject);
        go.SetActive(true);
        go.transform.SetParent(slot);
        SetAnimation(go, slot);
    }

    /// <summary>
    /// Unlike the random overload, this neither records the slot as filled nor reads LobbySlot, and
    /// it always sets animator state 7.
    /// </summary>
    public void SetSlot(GameObject go, Transform slot) {
        go.transform.SetParent(slot);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        var anim = go.GetComponentInChildren<Animator>();
        if (anim != null) anim.SetInteger("state", 7);
    }

    public void SetBoxAnim() { BoxingSlot.GetComponentInChildren<Animator>().SetInteger("state", 7); }

    static void SetAnimation(GameObject go, Transform slot) {
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        var anim = go.GetComponentInChildren<Animator>();
        var slotinfo = slot.GetComponent<LobbySlot>();
        if (anim != null) anim.SetInteger("state", (int)slotinfo.loc);
        // The hash minus one selects the trooper's item: 3 gives item 2, while 0 gives -1 and
        // leaves the item untouched.
        var slotDecreasedItemID = slot.GetComponent<LobbySlot>().SlotItem.GetHashCode() - 1;
        if (slotDecreasedItemID < 0) return;
        var trooper = go.GetComponent<LobbyTrooperView>();
        if (trooper != null) trooper.SetSlotItem(slotDecreasedItemID);
    }
    public void ShowTroopers() {
        Slots.gameObject.SetActive(true);
        foreach (Transform slot in Slots) {
            // Re-applies pose and item to each occupied slot whenever the troopers are shown.
            if (slot.childCount > 0) SetAnimation(slot.GetChild(0).gameObject, slot);
        }
    }

    public void HideTroopers() { Slots.gameObject.SetActive(false); }

    public void BoxHit() { box.HitBox(); }

    public GameObject GetTrooper() {
        foreach (Transform go in LobbyTroopersTransform)
            if (!go.gameObject.activeSelf) return go.gameObject;
        return null;
    }
}
}
