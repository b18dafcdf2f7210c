using UnityEngine;

public class PopupSetName : BCLayer_Ann {

	
	private string firstName;
	private string secondName;
	
	public void OnChangeFirstName(string _value)
	{
		firstName = _value;
		
	}
	
	public void OnChangeSecondName(string _value)
	{
		secondName = _value;
		
		
	}

	public override void OnClickBtYes ()
	{
		if (firstName == null || secondName == null || firstName == string.Empty || secondName == string.Empty) 
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("성과 이름을 모두 입력해 주세요.", 3f);
			#if UNITY_EDITOR
			Debug.Log("firstname = " + firstName + ", secondname = " + secondName);
			#endif
			return;
			
		} 
		if (firstName.Length > 2 || secondName.Length > 4) 
		{
			Singleton<BaseSingleton>.Instance.popupManager.CreateToastMessage("성은 2자, 이름은 4자까지 입력이 가능합니다.", 3f);
			#if UNITY_EDITOR
			Debug.Log("firstname = " + firstName + ", secondname = " + secondName);
			#endif
			return;
		}
		else
		{
			UserNameData name = new UserNameData(firstName, secondName);
			Singleton<SaveData>.Instance.userName.setClass(name);
		}
		
		base.OnClickBtYes ();
		
	}
}
public class UserNameData
{
	public string firstName = string.Empty;
	public string secondName = string.Empty;
	
	public UserNameData(){}
	public UserNameData(string _firstName, string _secondName)
	{
		firstName = _firstName;
		secondName = _secondName;
	}
}
