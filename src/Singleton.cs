/*
 * Gives a MonoBehaviour type T one shared instance through Instance: it finds an existing T in the
 * scene, or adds T to a GameObject named after T's type name, creating that object if none exists.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected Singleton() {}
	private static T _instance;
	public static T Instance
	{
		// Synchronized on a static getter locks on the type, so concurrent first calls can't each
		// add a component.
		[MethodImpl(MethodImplOptions.Synchronized)]
		get
		{
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				
				if(_instance == null)
				{
					string ObjName = typeof(T).ToString();
					
					var NewObj = GameObject.Find(ObjName);
					if(NewObj == null)
					{
			            NewObj = new GameObject();
			            NewObj.name = ObjName;
		            }

					_instance = NewObj.AddComponent<T>();
					                            
				}
				 
			}	
			
			
			
			return _instance;
		}
	}
	
	public virtual void OnApplicationQuit()
    {
        // Clearing the cache makes the next Instance access search or create again.
        Singleton<T>._instance = null;
    }
	
	protected void SetParent(string parentGOName)
	{
		// A null name leaves the parent unchanged.
		if(parentGOName != null)
		{
			var NewObj = GameObject.Find(parentGOName);
			if(NewObj == null)
			{
				NewObj = new GameObject();
				NewObj.name = parentGOName;
			}
			transform.parent = NewObj.transform;
		}
	}
}
