using UnityEngine;
using System.Collections.Generic;

public class WaitTalkboxManager : TalkboxManager {
	bool didGreeting = false;

	List<TalkboxData> listData = new List<TalkboxData>();

	protected override void Init() {
		// Holds GetXmlData's list itself, not a copy; GetList returns that same list.
		this.listData = Singleton<GetXmlData>.Instance.listWaitTalkboxData;
	}
	/// <summary>
	/// 이 시간 이후부터 톡박스 메세지 떠있음
	/// </summary>
	protected override float GetInitTime() { return Random.Range(5f, 8f); }
	/// <summary>
	/// question talkbox가 안뜨고 있을때 다음으로 뜨는 톡박스 이까지 시간 차이 간격
	/// </summary>
	protected override float GetWaitTime() {
		// Float Random.Range includes both ends, giving 10 to 13 seconds.
		return Random.Range(10f, 13f);
	}
	protected override List<TalkboxData> GetList() { 
		return listData;
	}
}
