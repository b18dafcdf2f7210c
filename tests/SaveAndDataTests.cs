/*
 * Checks the save store and the XML tables. Values set on SaveData must come back after a restart,
 * while prefs.txt on disk shows neither the key names nor the plain values. A stored class string
 * is parsed by its field names. Every collection field of GetXmlData must be filled once the
 * tables are loaded.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAndDataTests : GameFixture
{
	[Fact]
	public void SavedValuesSurviveARestartAndAreStoredHashedAndEncrypted()
	{
		SaveData save = Singleton<SaveData>.Instance;
		save.Init();
		save.money = 1234;
		save.day = 5;
		save.meetStory.add("g1_PROLOGUE_0_NONE_NONE");
		save.userName.setClass(new UserNameData("김", "하나"));
		save.soundValue = 0.35f;

		Restart();
		SaveData again = Singleton<SaveData>.Instance;
		Assert.NotSame(save, again);
		again.Init();
		Assert.Equal(1234, again.money);
		Assert.Equal(5, again.day);
		Assert.True(again.meetStory.hasItem("g1_PROLOGUE_0_NONE_NONE"));
		Assert.Equal("하나", again.userName.getClass().secondName);
		Assert.Equal(0.35f, again.soundValue);

		string prefs = File.ReadAllText(Path.Combine(dataDir, "prefs.txt"));
		Assert.DoesNotContain("key_money", prefs);
		Assert.DoesNotContain("1234", prefs);
		Assert.DoesNotContain("하나", prefs);
	}

	[Fact]
	public void AStoredClassIsReadByFieldNameWhateverTheOrder()
	{
		// The record lists secondName before firstName, so getting both fields right shows that
		// the text is matched by the name before each #s1# and not by position.
		SaveDataType.MD5Prefs.mSetString("key_userName", "secondName#s1#하나#s2#firstName#s1#김");
		SaveData save = Singleton<SaveData>.Instance;
		save.Init();
		Assert.Equal("김", save.userName.getClass().firstName);
		Assert.Equal("하나", save.userName.getClass().secondName);
	}

	[Fact]
	public void XmlTablesAreAllRead()
	{
		GetXmlData data = Singleton<GetXmlData>.Instance;
		foreach (var field in typeof(GetXmlData).GetFields().Where(f => typeof(ICollection).IsAssignableFrom(f.FieldType)))
			Assert.True(((ICollection)field.GetValue(data)).Count > 0, field.Name + " is empty");
		Assert.Equal(5, data.dicClubTalkboxData.Count);
	}
}
