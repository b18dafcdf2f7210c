/*
 * After base data setup this casts data to PopupIsGoogleLoad and puts its saveTime into the
 * colored description text.
 */
using UnityEngine;

public class PopupIsLoad : BCLayer_Ann {

    public UILabel labelDescription;

    protected override void AfterSetData()
    {
        base.AfterSetData();

        PopupIsGoogleLoad _data = (PopupIsGoogleLoad)data;

        string description = string.Format("[626262FF]{0}\n위 시간에 저장된 게임 데이터가 있습니다.[-]\n[E54533FF]현재 데이터로 덮어 씌울까요?[-]", _data.saveTime);

        labelDescription.text = description;
    }
}
