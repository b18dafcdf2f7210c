using System;
using UnityEngine;


/// <summary>
/// Test result scene. Start finds the test for the current day's sequence, compares g1's charm with
/// that test's threshold to choose pass or fail, fills two sliders, shows the matching result
/// object and lists the reward parts. Going on to the story marks the test as viewed, grants
/// rewards only on a pass and reports the result. It then replaces the scene with the test story,
/// using the special ending on a pass and the normal one on a fail. A fail must first be confirmed
/// in a warning popup.
/// </summary>
public class Test : BCScene 
{
	public CharmingPointSliderManager[] mCharmingPointSliderManager;
	public GameObject[] mResultObjs;
	public UILabel labelNumber;
	public UILabel labelMent;

	private int seq;

	private ResultType mResult;
	public TestData mTestData;

   public GameObject testRewardItemPrefab;
	public GameObject testRewardItemParent;
	public UIGrid grid;


	private void Start()
	{
		seq = Singleton<CommonFieldManager>.Instance.GetSeqOfTest(Singleton<SaveData>.Instance.day);

		SetTestData();
		SetMent();
		SetResult();
		SetCharmingPointValue();
		SetResultObj();

      SetRewardItem();

		SetBgm();
	}

	private void SetBgm()
	{
		SoundString ss = new SoundString();
		Singleton<SoundManager>.Instance.SoundPlay(ss.bgm_test);
	}

	private void SetTestData()
	{
		for(int i = 0; i < Singleton<GetXmlData>.Instance.listTestData.Count; i++)
		{
			// If several entries share the sequence, the last one wins; if none match, this loop
			// leaves mTestData as it was.
			if(Singleton<GetXmlData>.Instance.listTestData[i].seq == seq)
			{
				mTestData = Singleton<GetXmlData>.Instance.listTestData[i];
			}
		}
	}

	private void SetResult()
	{
		// Reaching the threshold exactly counts as a pass.
		if(Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].lookHappyPoint >= mTestData.standardCharmingPoint)
		{
			mResult = ResultType.COMPLETE;
		}
		else
		{
			mResult = ResultType.FAIL;
		}
	}

	private void SetCharmingPointValue()
	{
		// Slider 0 shows the threshold and slider 1 shows the player's current charm.
		this.mCharmingPointSliderManager[0].SetValue(mTestData.standardCharmingPoint);
		this.mCharmingPointSliderManager[1].SetValue(Singleton<SaveData>.Instance.dicCharacterData[CharacterList.g1].lookHappyPoint);
	}

	private void SetResultObj()
	{
		for(int i = 0; i < mResultObjs.Length; i++)
		{
			mResultObjs[i].SetActive(false);
		}

		// mResultObjs is indexed by the ResultType value, so its order must follow that enum.
		mResultObjs[(int)mResult].SetActive(true);
	}

	private void SetMent()
	{
		labelMent.text = mTestData.ment;
	}

   private void SetRewardItem()
	{
		string[] partsIds = GetRewardIds();
		for(int i = 0; i < partsIds.Length; i++)
		{
			GameObject obj = GameObject.Instantiate(testRewardItemPrefab) as GameObject;
			// The parent is set before position and scale are reset, so both apply in the parent's
			// space.
			obj.transform.parent = testRewardItemParent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			
			obj.GetComponent<TestRewardItemLayout>().SetValue(Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId(partsIds[i]));
		}

		// The grid is repositioned once, after all items are added.
		this.grid.repositionNow = true;
	}

	public void OnClickBtToBack()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}
	public void OnClickBtToStoryTest()
	{
		if(mResult == ResultType.COMPLETE)
		{
			GoToTestStory();
		}
		else
		{
			// 눈물 날 것 같은 상황 띄우기
			string title = "매력도가 부족합니다.\n그래도 진행할까요?";
			string message = "이대로 진행시, 다시 돌아올 수 없습니다.";
			PopupWarnClass data = new PopupWarnClass(title, message, "고민해보기", "이대로 진행");
			Singleton<BaseSingleton>.Instance.popupManager.OpenPopup(Singleton<BaseSingleton>.Instance.popupManager.popupWarnObj, CallbackPopupWarn, data, this);
		}
	}

	private void CallbackPopupWarn(PopupRespond respond, object obj)
	{
		// Any other response leaves the player on this scene.
		if(respond == PopupRespond.NO)
		{
			// 이대로 진행
			GoToTestStory();
		}
	}

	private void GoToTestStory()
	{
		EndingType ending = EndingType.NONE;
		if(mResult == ResultType.COMPLETE)
		{
			ending = EndingType.SPECIAL;
         GetRewardItem();
		}
		else
		{
			ending = EndingType.NORMAL;
		}

		// The Contains check keeps the sequence from being added twice.
		if(!Singleton<SaveData>.Instance.isViewTest.data.Contains(this.seq))
		{
			Singleton<SaveData>.Instance.isViewTest.add(this.seq);
		}

		Singleton<AdjustDataManager>.Instance.SendResultOfTestPrologueStory(Singleton<SaveData>.Instance.day);

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(new StoryData(CharacterList.g1, seq, StoryType.TEST, ending), true));
		
	}

   private void GetRewardItem()
	{
		string[] partsIds = GetRewardIds();
		for(int i = 0; i < partsIds.Length; i++)
		{
			LookItemOfPartsData  data = Singleton<LookChangeManager>.Instance.GetPartItemDataOfPartsId(partsIds[i]);
			Singleton<LookChangeManager>.Instance.BuyLookItem(ItemType.LOOKPARTS, CharacterList.g1, data.id, data.partsType, false, false, false);
		}

		// The reward sequence is recorded only once, however many times the test is passed.
		if(!Singleton<SaveData>.Instance.isGetRewardOfTest.data.Contains(this.seq))
		{
			Singleton<SaveData>.Instance.isGetRewardOfTest.add(this.seq);
		}
	}

	private string[] GetRewardIds()
	{
		// rewardItemId holds part ids separated by '%'; for example, "p1%p2" gives two ids.
		return mTestData.rewardItemId.Split('%');
	}
}
