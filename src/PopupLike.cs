using UnityEngine;

/// <summary>
/// Shows g1's charm ratio on a slider and a percent label each time the popup is enabled.
/// </summary>
public class PopupLike : BCLayer_Ann
{
	public UISlider sliderCharmingPoint;
	public UILabel labelCharmingPoint;

	private void OnEnable()
	{
		SetCharmingPoint();
	}

	private void SetCharmingPoint()
	{
		float percent = (float)Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].lookHappyPoint / Singleton<CommonFieldManager>.Instance.maxCharmingPoint;
		
		// The value is clamped before both the slider and the label, so 250 of 200 gives 1 and
		// 100%.
		percent = percent > 1f ? 1f : percent;

		sliderCharmingPoint.value = percent;
		labelCharmingPoint.text = string.Format("{0}%", Mathf.FloorToInt( percent * 100 ) );
	}
}
