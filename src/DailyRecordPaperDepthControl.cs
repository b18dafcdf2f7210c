/*
 * Sets the depths of four NGUI panels to 11–14 on enable, and ChangeDepth raises each by 5,
 * keeping face1 above face2 in both cases.
 */
using UnityEngine;

public class DailyRecordPaperDepthControl : MonoBehaviour
{
	public UIPanel panel;
	public UIPanel characterPanel;
	public UIPanel face1Panel;
	public UIPanel face2panel;

	private void OnEnable()
	{
		panel.depth = 11;
		characterPanel.depth = 12;
		face1Panel.depth = 14;
		face2panel.depth = 13;
	}

	public void ChangeDepth()
	{
		panel.depth = 16;
		characterPanel.depth = 17;
		face1Panel.depth = 19;
		face2panel.depth = 18;
	}
}
