/*
 * Coupon-entry popup. Each change of the input label copies its text into cuponNumber, and OK
 * sends that code to CouponManager.CouponCheck. Only the OnReward event runs the base YES
 * handling. The OK button is disabled for 1.5 seconds after a reward and is re-enabled whenever
 * the popup is enabled.
 */
using UnityEngine;
using System.Collections;

public class PopupCupon : BCLayer_Ann {

    private string cuponNumber;

    public UIButton btOk;
    public UILabel labelTitle;
    public UILabel labelDescription;
    // Use this for initialization
    void Start()
    {
        SetText();
    }

    void SetText()
    {
        labelTitle.text = "사전 쿠폰";
        labelDescription.text = "[454545FF]사전예약을 했다면 코드를 입력해 주세요♪[-]\n[E07642FF]인터넷 연결 확인하기![-]";
    }

    void OnEnable() {
        btOk.isEnabled = true;
        // The reward handler is attached only while the popup is enabled and is removed in
        // OnDisable.
        Singleton<CouponManager>.Instance.OnReward += OnReward;
    }
    void OnDisable()
    {
        Singleton<CouponManager>.Instance.OnReward -= OnReward;
    }

    public void OnChangeNumber(UILabel _label)
    {
        // cuponNumber stays null until the label changes, so submitting without typing passes
        // null.
        cuponNumber = _label.text;
        Debug.Log("cuponNumber : " + cuponNumber);
    }
    /// <summary>
    /// This does not call the base method, so pressing OK only submits the code and the base
    /// handling waits for OnReward.
    /// </summary>
    public override void OnClickBtYes()
    {
        Debug.Log("cuponNumber : " + cuponNumber);
        Singleton<CouponManager>.Instance.CouponCheck(cuponNumber);
    }

    void OnReward(CouponServerData.Reward[] _reward)
    {
        StartCoroutine(BlockBtOk());
        base.OnClickBtYes();
    }

    IEnumerator BlockBtOk()
    {
        btOk.isEnabled = false;
        yield return new WaitForSeconds(1.5f);
        btOk.isEnabled = true;
    }
}
