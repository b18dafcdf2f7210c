// Stand-in for the Day7 coupon service (CouponServerData and its Reward). Codes and their gems are the
// lines `CODE=gems` of GAME_DATA_DIR/coupons.txt; each code pays once (used codes are recorded in
// coupons_used.txt). Codes are matched trimmed and case-insensitively.
//   CouponServerData.Check(string code) -> CouponServerData
//       answer OK with rewards (one Reward { item "gem", count }) — the code is then used up — or a
//       refusal: EMPTY (no code), WRONG (unknown code), USED (already used); rewards empty then.
using System;
using System.IO;
using UnityEngine;

public class CouponServerData {
	public enum Answer { OK, EMPTY, WRONG, USED }

	public class Reward {
		public string item;
		public long count;
	}

	public Answer answer;
	public Reward[] rewards = new Reward[0];

	public bool IsSucceeded { get { return answer == Answer.OK; } }

	public static CouponServerData Check(string code) {
		CouponServerData result = new CouponServerData();
		code = (code ?? string.Empty).Trim();
		if (code.Length == 0) result.answer = Answer.EMPTY;
		else if (Array.Exists(StandInData.ReadLines("coupons_used.txt"), u => Same(u, code))) result.answer = Answer.USED;
		else {
			result.answer = Answer.WRONG;
			foreach (string line in StandInData.ReadLines("coupons.txt")) {
				int eq = line.IndexOf('=');
				long gems;
				if (eq <= 0 || !Same(line.Substring(0, eq), code) || !long.TryParse(line.Substring(eq + 1).Trim(), out gems)) continue;
				result.answer = Answer.OK;
				result.rewards = new Reward[] { new Reward { item = "gem", count = gems } };
				File.AppendAllText(StandInData.PathOf("coupons_used.txt"), line.Substring(0, eq).Trim() + "\n");
				break;
			}
		}
		Debug.Log("[coupon] " + code + ": " + (result.IsSucceeded ? result.rewards[0].count + " gems" : "refused (" + result.answer + ")"));
		return result;
	}

	static bool Same(string a, string b) { return string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase); }
}
