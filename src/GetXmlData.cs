/*
 * Loads the game's static tables from XML resource paths into public lists on one singleton
 * instance, then regroups two tables into nested dictionaries keyed by character. Awake hands off
 * to Init, which reads each list with XmlParser.Read and then builds the club talk table and,
 * through GetPopupIsGoDateData, the date popup table. Other classes such as LookChangeManager read
 * these fields directly through Singleton<GetXmlData>.Instance, so until Init has run they see the
 * empty initial lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetXmlData : Singleton<GetXmlData>
{

    /// <summary>
    /// Each list starts empty and is replaced wholesale by Init, so code that reads before Init
    /// sees zero rows rather than null.
    /// </summary>
    public List<LookItemOfSetData> listLookItemSetData = new List<LookItemOfSetData>();
    public List<LookItemOfPartsData> listLookItemPartsData = new List<LookItemOfPartsData>();
    public List<DecoItemData> listDecoItemData = new List<DecoItemData>();
    public List<EpilogueItemData> listEpilogueItemData = new List<EpilogueItemData>();
    public List<SideStoryItemData> listSideStoryItemData = new List<SideStoryItemData>();
    public List<ChoiceBoyItemData> listChoiceBoyItemData = new List<ChoiceBoyItemData>();
    public List<ChoiceBoyMentData> listChoiceBoyMentData = new List<ChoiceBoyMentData>();
    public List<TestData> listTestData = new List<TestData>();

    /// <summary>
    /// Filled by Init as character, then dialogue type, then the rows matching both; every
    /// character from b1 to b5 and every dialogue type gets an entry, possibly an empty list.
    /// </summary>
    public Dictionary<CharacterList, Dictionary<ClubDialogueType, List<TalkboxData>>> dicClubTalkboxData = new Dictionary<CharacterList, Dictionary<ClubDialogueType, List<TalkboxData>>>();
    public List<ChargeData> listchargeData = new List<ChargeData>();
    public List<TalkboxData> listWaitTalkboxData = new List<TalkboxData>();
    public List<StoryTitle> listStoryTitle = new List<StoryTitle>();
    public List<MissionData> listMissionData = new List<MissionData>();
    public List<PackageItemData> listPackageItemData = new List<PackageItemData>();
    public List<MeetFileHappyPointData> listMeetFileHappyPointData = new List<MeetFileHappyPointData>();
    public List<HappyEnidngConditionData> listHappyEndingConditionData = new List<HappyEnidngConditionData>();
    public List<StoryEndPopupMessageData> listStoryEndPopupMessageData = new List<StoryEndPopupMessageData>();
    public List<ClubTabData> listClubTabData = new List<ClubTabData>();
    /// <summary>
    /// Filled by GetPopupIsGoDateData: for each character from b1 to b5, the message text for each
    /// story type listed for that character.
    /// </summary>
    public Dictionary <CharacterList, Dictionary<StoryType, string>> dicPopupIsGoDateData = new Dictionary <CharacterList, Dictionary<StoryType, string>>();
    public List<EndingChoiceData> listEndingChoice = new List<EndingChoiceData>();
    public List<DownloadMents> listDownloadMents = new List<DownloadMents>();
    public List<SnsMentData> listSnsMentData = new List<SnsMentData>();
    public List<AdjustData> listAdjustData = new List<AdjustData>();
    public List<AlbumCharacterData> listAlbumCharacterData = new List<AlbumCharacterData>();

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Public and callable again, but both dictionaries are filled with Add, which throws on an
    /// existing key, so Init can run only once per instance unless they are cleared first.
    /// </summary>
    public void Init()
    {
        //item
        listLookItemSetData = XmlParser.Read <LookItemOfSetData>("Xml/ItemData/LookItemOfSetData"); 
        listLookItemPartsData = XmlParser.Read<LookItemOfPartsData>("Xml/ItemData/LookItemOfPartsData");
        listDecoItemData = XmlParser.Read<DecoItemData>("Xml/ItemData/DecoItemData"); 
        listEpilogueItemData = XmlParser.Read<EpilogueItemData>("Xml/ItemData/EpilogueItemData");
        listSideStoryItemData = XmlParser.Read<SideStoryItemData>("Xml/ItemData/SideStoryItemData"); 
        listWaitTalkboxData = XmlParser.Read<TalkboxData>("Xml/ETC/WaitTalkboxData");
        listStoryTitle = XmlParser.Read<StoryTitle>("Xml/ETC/StoryTitle");
        listMissionData = XmlParser.Read <MissionData>("Xml/ItemData/MissionData");
        listPackageItemData = XmlParser.Read<PackageItemData>("Xml/ItemData/PackageItemData"); 
        listMeetFileHappyPointData = XmlParser.Read<MeetFileHappyPointData>("Xml/ETC/MeetFileHappyPointData"); 
        listHappyEndingConditionData = XmlParser.Read<HappyEnidngConditionData>("Xml/ETC/HappyEndingConditionData"); 
        listStoryEndPopupMessageData = XmlParser.Read<StoryEndPopupMessageData>("Xml/ETC/StoryEndPopupMessageData"); 
        listClubTabData = XmlParser.Read<ClubTabData>("Xml/ETC/ClubTabData"); 
        listEndingChoice = XmlParser.Read<EndingChoiceData>("Xml/ETC/EndingChoiceData"); 
        listDownloadMents = XmlParser.Read<DownloadMents>("Xml/ETC/DownloadMents"); 
        listAdjustData = XmlParser.Read<AdjustData>("Xml/ETC/AdjustData"); 
        listAlbumCharacterData = XmlParser.Read<AlbumCharacterData>("Xml/ETC/AlbumCharacterData"); 
        listChoiceBoyItemData = XmlParser.Read<ChoiceBoyItemData>("Xml/ETC/ChoiceBoyItemData"); 
        listChoiceBoyMentData = XmlParser.Read<ChoiceBoyMentData>("Xml/ETC/ChoiceBoyMentData");
        listTestData = XmlParser.Read<TestData>("Xml/ETC/TestData");

        string chargeDataFileName = string.Empty;
        chargeDataFileName = "chargeData_AOS"; 
        listchargeData = XmlParser.Read<ChargeData>(string.Format("Xml/ETC/{0}", chargeDataFileName));

        string snsMentDataFileName = string.Empty;
        snsMentDataFileName = "SnsMentData"; 
        listSnsMentData = XmlParser.Read<SnsMentData>(string.Format("Xml/ETC/{0}", snsMentDataFileName));

        // Club talk rows stay in this local list and are kept only inside dicClubTalkboxData; rows
        // whose speaker falls outside b1 to b5 are dropped.
        List <TalkboxData> listClubTalkboxData = XmlParser.Read<TalkboxData>("Xml/ETC/ClubTalkboxData");

        // Characters are walked by integer value, so every enum value from b1 to b5 inclusive gets
        // a key, including any declared between them.
        for(int i = (int)CharacterList.b1; i <= (int)CharacterList.b5; i++)
        {
            Dictionary<ClubDialogueType, List<TalkboxData>> dicTalkboxData = new Dictionary<ClubDialogueType, List<TalkboxData>>();
            // Dialogue types are keyed by 0 to count minus one and cast back, which lines up with
            // ClubDialogueType only while its values run contiguously from zero. With three types
            // and five characters, 15 lists are built, each from a full scan of the rows.
            for(int j = 0; j < System.Enum.GetValues(typeof(ClubDialogueType)).Length; j++)
            {

                List<TalkboxData> listTalkboxData = new List<TalkboxData>();
                for(int k = 0; k < listClubTalkboxData.Count; k++)
                {

                    if(i == (int) listClubTalkboxData[k].who) 
                        if(j == (int) listClubTalkboxData[k].clubDialogueType)
                            listTalkboxData.Add(listClubTalkboxData[k]);
                }

                dicTalkboxData.Add((ClubDialogueType)j, listTalkboxData);
            }

            dicClubTalkboxData.Add((CharacterList) i, dicTalkboxData);
        }

        GetPopupIsGoDateData();
    }

    void GetPopupIsGoDateData()
    {
        // Rows are grouped by speaker into one dictionary per character keyed by story type; a
        // second row with the same speaker and story type makes Add throw, and rows for speakers
        // outside b1 to b5 are ignored.
        List <PopupIsGoDateData> listPopupIsGoDateData = XmlParser.Read<PopupIsGoDateData>("Xml/ETC/PopupIsGoDateData");

        for(int i = (int)CharacterList.b1; i <= (int)CharacterList.b5; i++)
        {
            Dictionary<StoryType, string> dicPopupIsGoData = new Dictionary<StoryType, string>();
            for(int j = 0; j < listPopupIsGoDateData.Count; j++)
            {
                if(i == (int) listPopupIsGoDateData[j].who)
                    dicPopupIsGoData.Add(listPopupIsGoDateData[j].storyType, listPopupIsGoDateData[j].message);
            }

            dicPopupIsGoDateData.Add((CharacterList) i, dicPopupIsGoData);

        }
    }

}
