/*
 * Keeps a transform aligned with the character's hair after each character setup. It moves the
 * transform opposite to how far the hair sits from a reference height of 1204.
 */
using UnityEngine;

public class ClubCharacterExtentManager : MonoBehaviour
{
    public Transform posTransform;
    public Transform hairTransform;
    private float posBasePosY = -1150f;
    private const float basePosY = 1204f;


    void Start()
    {
        // Replaces the default with the transform's starting y. If setup ends before Start runs,
        // SetPos still uses -1150.
        posBasePosY = posTransform.localPosition.y;
    }

    void OnEnable()
    {
        CharacterManager.EventEndCharacterInit += SetPos;
    }

    void OnDisable()
    {
        CharacterManager.EventEndCharacterInit -= SetPos;
    }


    public void SetPos()
    {
        float hairPosY = hairTransform.localPosition.y;
        // For example, hair at y 1254 gives a difference of 50, so the transform moves to its base
        // y minus 50.
        float difference = hairPosY - basePosY;
        posTransform.localPosition = new Vector2(posTransform.localPosition.x, posBasePosY - difference);
    }

}
