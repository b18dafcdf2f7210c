/*
 * Entry point of the album scene. On start it reads an optional AlbumSendData from the scene data
 * and selects that character's tab if one is named. It then enables the prologue replay button and
 * starts the album BGM. The replay button pushes the Story scene with the g1 prologue for day 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Album : BCScene {
    public UIButton btPrologueReplay;

	public AlbumTabManager mTabManager;
	
	public override void StartWithData (Dictionary<string, object> datas)
	{
		base.StartWithData (datas);
		
		// With null datas no tab change is made here.
		if(datas != null) {			
			AlbumSendData albumSendData = Singleton<CommonFieldManager>.Instance.GetAlbumDataOfDictionaryData(datas);
			
			if(albumSendData.who != CharacterList.none) {
				mTabManager.ChangeTab(albumSendData.who);
			}
		}
        
        SetBtPrologueReplay();
        SetBgm();
	}

    private void SetBgm()
    {
        SoundString sound = new SoundString();
        Singleton<SoundManager>.Instance.SoundPlay(sound.bgm_g1);
    }
    
    private void SetBtPrologueReplay ()
    {
        // The key has the form who_type_day_state_ending, for example "g1_PROLOGUE_0_NONE_NONE".
        // The button is enabled only if that story key is recorded in meetStory.
        string key = string.Format("{0}_{1}_{2}_{3}_{4}", CharacterList.g1, StoryType.PROLOGUE, 0, StoryState.NONE, EndingType.NONE);
        btPrologueReplay.isEnabled = Singleton<SaveData>.Instance.meetStory.hasItem(key);
    }
    
    public void OnClickBtPrologueReplay ()
    {
        StoryData sd = new StoryData(CharacterList.g1, 0, StoryType.PROLOGUE, EndingType.NONE);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Story.ToString(), Singleton<CommonFieldManager>.Instance.GetDictionaryDataOfStoryData(sd, false));
    }
}
