using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A character's talk box: after GetInitTime() it shows a line picked from GetList(), and every
/// GetWaitTime() the next one. Subclasses say which lines and which times.
/// </summary>
public abstract class TalkboxManager : MonoBehaviour {
	public UILabel labelTalk;
	public GameObject talkboxObj;

	protected CharacterList mWho;

	public void SetValue(CharacterList _who)
	{
		mWho = _who;
		Init();

		// 다시 불리면 처음부터
		StopAllCoroutines();
		StartCoroutine(ShowTalkbox());
	}

	private IEnumerator ShowTalkbox()
	{
		ControlActiveTalkbox(TalkboxState.CLOSE);

		yield return new WaitForSeconds(GetInitTime());

		while (true) {
			List<TalkboxData> _list = GetList();
			if (_list != null && _list.Count > 0) {
				int _index = Random.Range(0, _list.Count);
				// 방금 뜬 말이 다시 뽑히면 그 다음 말로
				if (_list.Count > 1 && _list[_index].message == labelTalk.text) {
					_index = (_index + 1) % _list.Count;
				}
				labelTalk.text = _list[_index].message;
				ControlActiveTalkbox(TalkboxState.OPEN);
			}

			yield return new WaitForSeconds(GetWaitTime());
		}
	}

	protected abstract void Init();

	protected abstract float GetInitTime();

	protected abstract float GetWaitTime();

	protected abstract List<TalkboxData> GetList();

	protected virtual void ControlActiveTalkbox(TalkboxState _changeState)
	{
		Singleton<CommonFieldManager>.Instance.ControlActiveObj(_changeState == TalkboxState.OPEN, talkboxObj);
	}
}
