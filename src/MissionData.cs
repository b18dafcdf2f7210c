/// <summary>
/// One mission row (Xml/ItemData/MissionData), listed in MissionType order.
/// </summary>
public class MissionData {
	public string title;
	public int limitNumber;

	/// <summary>
	/// Reward gems as text; callers parse it with long.Parse.
	/// </summary>
	public string rewardGem;
}
