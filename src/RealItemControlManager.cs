/*
 * Shows a character's bought deco items. SetValue copies the purchased DecoItemData list from
 * ClubItemManager and creates one prefab per item without particles. While enabled,
 * EventRefreshClubItem adds a prefab with particles for each DECO item not already in the list.
 * CreatePrefab records every item, so repeats from the event are skipped. SetValue must run before
 * any refresh event, because EventRefresh reads currentListDecoItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RealItemControlManager : MonoBehaviour {

    private CharacterList who;
    public GameObject parentRealItem;
    public GameObject prefabRealItem;

    private List<DecoItemData> currentListDecoItem;

    public void SetValue(CharacterList _who) {
        who = _who;

        // Copying the list means additions here leave ClubItemManager's list unchanged.
        currentListDecoItem = new List<DecoItemData>(Singleton<ClubItemManager>.Instance.GetClubItemBuyListWho<DecoItemData>(_who));

        for (int i = 0; i < currentListDecoItem.Count; i++) {
            CreatePrefab(currentListDecoItem[i], false);
        }
    }

    private void OnEnable() {
        ClubItemManager.EventRefreshClubItem += EventRefresh;
    }

    private void OnDisable() {
        ClubItemManager.EventRefreshClubItem -= EventRefresh;
    }

    private void EventRefresh(ClubItem _data) {
        if (_data.clubItemType == ClubItemType.DECO) {
            DecoItemData decoItemData = _data.ConverType<DecoItemData>();

            // Contains uses DecoItemData's equality, so this duplicate check depends on how that
            // type compares.
            if (!currentListDecoItem.Contains(decoItemData)) {
                CreatePrefab(decoItemData, true);
            }
        }
    }

    private void CreatePrefab(DecoItemData _data, bool _isActiveParticle) {
        GameObject prefabObj = (GameObject)Instantiate(prefabRealItem, Vector3.zero, Quaternion.identity);
        // Setting transform.parent keeps the world scale, so localScale is reset to one
        // afterwards.
        prefabObj.transform.parent = parentRealItem.transform;
        prefabObj.transform.localScale = Vector3.one;
        prefabObj.GetComponent<ClubRealItemManager>().SetValue(_data, _isActiveParticle);

        if (!currentListDecoItem.Contains(_data)) {
            currentListDecoItem.Add(_data);
        }
    }
}
