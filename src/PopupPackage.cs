/*
 * Fills a popup's package slots from the loaded package list and keeps a toggle flag for whether
 * the package popup is viewed. Start pairs each slot with the list entry at its index and hides
 * the restore button. AfterSetData reads the saved flag, the toggle button flips it locally, and
 * EndLayer writes it back with the current time.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPackage : BCLayer_Ann {

    public PopupPackageItemManager[] mPopupPackageItemManagers;

    private bool currentIsView;
    public GameObject checkObj;

    public GameObject btCancelObj;
    public GameObject btRestoreObj;

    public UIScrollView mScroll;

    public void Start()
    {
        List<PackageItemData> datas = Singleton<GetXmlData>.Instance.listPackageItemData;

        // The list must hold at least as many entries as there are slots, because slot i gets
        // entry i.
        for (int i = 0; i < mPopupPackageItemManagers.Length; i++)
        {
            mPopupPackageItemManagers[i].SetData(datas[i]);
        }

        SetBtCancelPos();
        SetBtRestore();
    }

    void SetBtCancelPos()
    {
        Vector2 posi = new Vector2(321, -478);

        btCancelObj.transform.localPosition = posi;
    }

    void SetBtRestore()
    {
        bool isActive = false;

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActive, btRestoreObj);
    }

    public void OnClickBtRestore()
    {

    }

    void OnEnable()
    {
        // Resets the scroll to its start each time the popup is shown.
        mScroll.SetDragAmount(0, 0, false);
    }

    protected override void AfterSetData()
    {
        base.AfterSetData();

        currentIsView = Singleton<SaveData>.Instance.isViewOfPackage.data;

        SetUIOfIsView();
    }

    void SetUIOfIsView()
    {
        // The check object is shown while the flag is false and hidden while it is true.
        bool isActive = !currentIsView;

        Singleton<CommonFieldManager>.Instance.ControlActiveObj(isActive, checkObj);
    }

    public void OnClickBtIsView()
    {
        currentIsView = !currentIsView;
        SetUIOfIsView();
    }

    public override void EndLayer(PopupRespond _respond = PopupRespond.CANCEL)
    {
        base.EndLayer(_respond);

        Singleton<SaveData>.Instance.isViewOfPackage.data = currentIsView;
        Singleton<SaveData>.Instance.lastTimeOfIsViewOfPackage = Singleton<TimeManager>.Instance.Now;
    }
}
