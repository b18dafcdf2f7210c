/*
 * Opens popups by handing a layer to the current scene, copying the popup first when it is marked
 * as a prefab.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public delegate void CALLBACK(PopupRespond respond, object obj);
    public Transform parentPopupObj;

    public BCScene currentScene;

    public virtual void OpenPopup(GameObject popupObj, PopupManager.CALLBACK callback = null, object data = null, BCScene _currentScene = null)
    {
        GameObject newPopObj;

        // Prefab popups are instantiated under parentPopupObj, others are reused in place; both
        // receive the callback and data.
        if (popupObj.GetComponent<BCLayer_Ann>().isPrefab)
        {
            newPopObj = this.CreatePopupPrefab(popupObj);
            newPopObj.GetComponent<BCLayer_Ann>().SetBaseData(callback, data);
        }
        else
        {
            newPopObj = popupObj;
            newPopObj.GetComponent<BCLayer_Ann>().SetBaseData(callback, data);
        }

        // currentScene wins; _currentScene is used only when the field is null.
        var scene = this.currentScene;
        if (this.currentScene == null)
            scene = _currentScene;
        
        // Group 0 layers are added at once; other groups go through AddWaitLayer.
        if(popupObj.GetComponent<BCLayer_Ann>().groupId == 0)
            scene.AddLayer(newPopObj.GetComponent<BCLayer_Ann>());
        else
            scene.AddWaitLayer(newPopObj.GetComponent<BCLayer_Ann>());
    }

    protected GameObject CreatePopupPrefab(GameObject popupObj)
    {
        var obj = GameObject.Instantiate(popupObj);
        Transform tr = obj.transform;
        // Setting parent keeps the world position, so local scale and position are reset
        // afterwards to sit at the parent's origin.
        tr.parent = this.parentPopupObj;
        tr.localScale = Vector3.one;
        tr.localPosition = Vector3.zero;
        return obj;
    }

}
