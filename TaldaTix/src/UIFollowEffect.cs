using UnityEngine;

/// <summary>
/// On every option list but the first: keeps the list beside its own modify button, and in line
/// with the list above it (targetList) as its button is with the button above (targetBtn).
/// </summary>
public class UIFollowEffect : MonoBehaviour
{
    public Transform targetBtn;
    public Transform targetList;
    public Transform listBtn;
    public Transform list;
    public float disListBtn;

    private bool isFollow;

    public void FollowStart()
    {
        isFollow = true;
    }

    void Update()
    {
        if (!isFollow)
        {
            return;
        }
        list.position = new Vector3(listBtn.position.x + disListBtn,
            targetList.position.y + listBtn.position.y - targetBtn.position.y,
            list.position.z);
    }
}
