// Stand-in for the Day7 game server's time events (TimeEventManager, DataServerEvent): the pending
// events are the lines `idx=count` of GAME_DATA_DIR/server_events.txt (idx 0 = gems). CheckEvent hands
// all of them to OnHasEvent as one DataServerEvent, once: they move to server_events_paid.txt (with the
// time). Without a listener they stay pending.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TimeEventManager {
	static TimeEventManager _instance;
	public static TimeEventManager Instance { get { return _instance ?? (_instance = new TimeEventManager()); } }

	public event Action<DataServerEvent> OnHasEvent;

	public void CheckEvent() {
		List<DataServerEvent.Comp> comps = new List<DataServerEvent.Comp>();
		List<string> paid = new List<string>(), kept = new List<string>();
		foreach (string line in StandInData.ReadLines("server_events.txt")) {
			string[] kv = line.Split('=');
			int idx; long cnt;
			if (kv.Length == 2 && int.TryParse(kv[0].Trim(), out idx) && long.TryParse(kv[1].Trim(), out cnt)) {
				comps.Add(new DataServerEvent.Comp { compIdx = idx, compCnt = cnt });
				paid.Add(StandInData.Now() + "\t" + idx + "=" + cnt);
			} else if (line.Trim().Length > 0) kept.Add(line);
		}
		if (comps.Count == 0 || OnHasEvent == null) return;
		File.AppendAllLines(StandInData.PathOf("server_events_paid.txt"), paid);
		File.WriteAllLines(StandInData.PathOf("server_events.txt"), kept);
		Debug.Log("[server event] " + comps.Count + " event(s) handed out");
		OnHasEvent(new DataServerEvent { compList = comps.ToArray() });
	}
}

public class DataServerEvent {
	public class Comp {
		public int compIdx;
		public long compCnt;
	}

	public Comp[] compList = new Comp[0];
}
