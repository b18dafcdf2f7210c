using UnityEngine;

/// <summary>
/// One charm value on a slider, against CommonFieldManager.maxCharmingPoint, with the number beside.
/// </summary>
public class CharmingPointSliderManager : MonoBehaviour {
	public UISlider slider;
	public UILabel labelValue;

	public void SetValue(int _value)
	{
		slider.value = (float)_value / Singleton<CommonFieldManager>.Instance.maxCharmingPoint;
		labelValue.text = _value.ToString();
	}
}
