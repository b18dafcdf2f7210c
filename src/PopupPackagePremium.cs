/*
 * Shows the first package offer in a single slot and closes itself once that slot reports a
 * finished reward for seq 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPackagePremium : BCLayer_Ann
{
    public PopupPackageItemManager mPopupPackageItemManager;

    int itemSeq = 1;
    void OnEnable()
    {
        PopupPackageItemManager.EventInappOfPackageItem += GetPackageReward;
    }

    void OnDisable()
    {
        PopupPackageItemManager.EventInappOfPackageItem -= GetPackageReward;
    }

    void Start()
    {
        List<PackageItemData> datas = Singleton<GetXmlData>.Instance.listPackageItemData;

        // itemSeq 1 maps to list index 0.
        mPopupPackageItemManager.SetData(datas[itemSeq - 1]);
    }

    void GetPackageReward(PackageItemData _data)
    {
        if(_data.seq == itemSeq)
            OnClickBtCancel();
    }
}
