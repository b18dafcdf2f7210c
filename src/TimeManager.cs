using UnityEngine;
using System;
using System.Collections;

using Day7SDK;
using System.Text.RegularExpressions;

public class TimeManager : Singleton<TimeManager>
{
	bool mIsBackground = false;
	
	bool mIsSuccess = false;
	public bool isSuccess
	{
		get{ return mIsSuccess; }
	}
	
	public void startGetServerTime()
	{
		StartCoroutine(getServerTime());
	}
	
	// 타이머 기준이 되는 서버 시간. 
	DateTime mServerTime;
	DateTime mLocalTime;
	
	// 실시간 날짜 정보 only date
	public DateTime Date
	{
		get
		{
			DateTime now = Now;
			return new DateTime(now.Year, now.Month, now.Day);
		}
	}
	
	// 실시간 현재시각 정보
	public DateTime Now
	{
		get
		{
			// Device time elapsed since the last sync is added to the server time. Synced at
			// server 12:00 and device 08:00, a device time of 08:05 gives 12:05. Check isSuccess
			// first.
			TimeSpan diff = DateTime.Now.Subtract(mLocalTime);
			return mServerTime.Add(diff);
		}
	}
	
	//백그라운드 모드 판단
	// 백그라운드 진입시 실패하도록 한다.
	// 다시 시작시 트루인 상황이 되면 서버 타임을 다시 가져온다.
	void OnApplicationPause(bool pause)
	{
		// Pausing marks the time unsynced, so isSuccess stays false until a fresh sync after
		// resume.
		if(pause)
		{
			mIsBackground = true;
			mIsSuccess = false;
		}
		else
		{
			if(mIsBackground)
			{
				StartCoroutine(getServerTime());
			}
			mIsBackground = false;
		}
	}
	
	IEnumerator getServerTime()
	{
		try{
			
					// 접속
					WWW www = new WWW("http://time-service.example/GetServerTimer");
			
					// 기다림
					yield return www;
			
					if(www.error != null)
					{
						Debug.Log("www error:" + www.error);
						yield break;
					}
			
					// 결과
					string sResult = Regex.Unescape(www.text);
					JSONObject oResult = new JSONObject(sResult,-2,false,false);
					if(oResult == null)
					{
						Debug.Log("Failed Result:" + sResult);
						yield break;
					}
			
					// 배열
					JSONObject oResultItemList = oResult["Item"];
					JSONObject oResultItemFirst = oResultItemList[0];
					string sServerTime = oResultItemFirst["servertime"].str;
					
					// 기준이 되는 서버 시간을 설정한다
					this.mServerTime = DateTime.Parse(sServerTime);
			
					// 기록 당시 핸드폰 기준 시간
					this.mLocalTime = DateTime.Now;
			
			// This is set only after both times are recorded, so true means Now is based on this
			// sync.
			mIsSuccess = true;
			
		}
		finally
		{
			// Any exit without success, including a network error or a parse exception, starts
			// another attempt immediately.
			if(!mIsSuccess)
			{
				StartCoroutine(getServerTime());
			}
		}
		
	}
}
