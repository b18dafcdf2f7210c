/*
 * Spawns a touch effect at each left mouse press while enabled. Every scene-change start turns it
 * on, and the Story event turns it off.
 */
using UnityEngine;

public class TouchParticleManager : MonoBehaviour {
	public Transform touchPrefabParent;
	public GameObject touchPrefab;

	private bool isActiveTouchParticle;

	private void OnEnable () {
		BCSceneManager.Instance.SceneChageStart += ChangeScene;
		Story.Event_TouchParticleInActive += EventInActive;
	}
	private void OnDisable () {
		BCSceneManager.Instance.SceneChageStart -= ChangeScene;
		Story.Event_TouchParticleInActive -= EventInActive;
	}

	private void ChangeScene (string sceneName) {
		isActiveTouchParticle = true;
	}
	private void EventInActive () {
		isActiveTouchParticle = false;
	}

	private void Update () {
		if (!isActiveTouchParticle) {
			return;
		}

		bool isDown = Input.GetMouseButtonDown(0);
		if (isDown) {
			// The Vector2 conversion drops the world point's z, so the particle is placed at z 0
			// in world space.
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			CreateTouchParticle(pos);
		}
	}

	private void CreateTouchParticle (Vector2 pos) {
		GameObject obj = (GameObject)GameObject.Instantiate(touchPrefab, new Vector3(0,0,0), Quaternion.identity);
		obj.transform.parent = touchPrefabParent;
		obj.transform.position = pos;
		// The instance is parented first, so this scale of 0.1 is relative to touchPrefabParent.
		obj.transform.localScale = new Vector3(.1f, .1f, .1f);
	}
}
