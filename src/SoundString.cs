/// <summary>
/// Clip names for SoundManager.SoundPlay. Instance fields, because Club.SetBgm reads "bgm_{who}"
/// by reflection.
/// </summary>
public class SoundString {
	// 효과음
	public string e2 = "e2";
	public string e3 = "e3";
	public string e4 = "e4";
	public string e5 = "e5";

	// 배경음
	public string bgm_intro = "bgm_intro";
	public string bgm_room = "bgm_room";
	public string bgm_ch = "bgm_ch";
	public string bgm_test = "bgm_test";
	public string ending_ch = "ending_ch";
	public string bgm_g1 = "bgm_g1";
	public string bgm_b1 = "bgm_b1";
	public string bgm_b2 = "bgm_b2";
	public string bgm_b3 = "bgm_b3";
	public string bgm_b4 = "bgm_b4";
	public string bgm_b5 = "bgm_b5";
}
