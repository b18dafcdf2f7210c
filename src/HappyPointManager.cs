/*
 * Shows a "+N" happy-point label, then destroys its own GameObject after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class HappyPointManager : MonoBehaviour
{
	public UILabel labelPoint;
	private const float aniTime = 1.5f;

	public void SetValue( int _point )
	{
		labelPoint.text = string.Format("+{0}", _point);

		StartCoroutine(waitTime());
	}

	private IEnumerator waitTime()
	{
		yield return new WaitForSeconds(aniTime);

		Destroy(gameObject);
	}
}
