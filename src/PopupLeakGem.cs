using UnityEngine;

/// <summary>
/// A popup layer whose cancel button keeps the base layer behavior.
/// </summary>
public class PopupLeakGem : BCLayer_Ann {
	public override void OnClickBtCancel ()
	{
		base.OnClickBtCancel ();
	}
}
