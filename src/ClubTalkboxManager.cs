/*
 * Supplies club-scene talkbox lines to the TalkboxManager base. Init chooses greeting and common
 * line lists depending on whether the character's album already holds the ENDING illustration.
 * GetList returns the greeting list on its first call and the common list after that. GetInitTime
 * returns 0.5 seconds, and GetWaitTime returns a random value from 12 to 16 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubTalkboxManager : TalkboxManager {
    private bool didGreeting = false;

    private List<TalkboxData> listGreetingData = new List<TalkboxData>();
    private List<TalkboxData> listCommonData = new List<TalkboxData>();

    protected override void Init() {
        Dictionary<ClubDialogueType, List<TalkboxData>> dicClubDialogieData = Singleton<GetXmlData>.Instance.dicClubTalkboxData[mWho];

        // Owning the ENDING illustration switches both lists to the AFTER dialogue sets.
        if (Singleton<SaveData>.Instance.dicCharacterData[mWho].listAlbumIllust.hasItem(AlbumIllust.ENDING.ToString()))
        {
            listGreetingData = dicClubDialogieData[ClubDialogueType.AFTERGREETING];
            listCommonData = dicClubDialogieData[ClubDialogueType.AFTERCOMMON];
        }
        else
        {
            listGreetingData = dicClubDialogieData[ClubDialogueType.BEFOREGREETING];
            listCommonData = dicClubDialogieData[ClubDialogueType.BEFORECOMMON];
        }
    }

    protected override float GetInitTime()
    {
        return 0.5f;
    }

    protected override float GetWaitTime()
    {
        return Random.Range(12f, 16f);
    }

    protected override List<TalkboxData> GetList()
    {
        List<TalkboxData> listTalkBoxData = new List<TalkboxData>();

        // didGreeting is set on the first call, so only the first request gets greetings. The
        // stored list itself is returned, not a copy.
        if (didGreeting)
        {
            listTalkBoxData = listCommonData;
        }
        else
        {
            listTalkBoxData = listGreetingData;
            didGreeting = true;
        }

        return listTalkBoxData;

    }

    protected override void ControlActiveTalkbox(TalkboxState _changeState) {
        base.ControlActiveTalkbox(_changeState);
    }
}
