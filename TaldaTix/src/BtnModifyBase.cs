using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A modify button (paint, hubs). Its object is built by ModifyDataComponent and handed over by
/// MainMenu.SetModifyBtnObj; window is its option list, which slides sideways under its mask.
/// </summary>
public class BtnModifyBase : BtnBase
{
    /// <summary>
    /// (list width - mask width) / 2: the list's x runs from offset (first option at the mask's
    /// left edge) down to -offset (last option at the right edge).
    /// </summary>
    private float offset;
    private int count;

    public BtnModifyBase(ENV_AR uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    { }

    public override void Init()
    { }

    /// <summary>
    /// Unfolds the option list; the first time, its arrow hint shows for 3 s.
    /// </summary>
    public override void ButtonMethod(GameObject go)
    {
        btnGO.GetComponent<UIElasticityEffect>().Open();
        uiManager.car.GetComponent<ModifyDataComponent>().ArrowShowOnce(btnName);
    }

    public override void MenuClose(GameObject go)
    {
        btnGO.GetComponent<UIElasticityEffect>().Close();
    }

    public void SetData(float offset, int count)
    {
        this.offset = offset;
        this.count = count;
    }

    /// <summary>
    /// Whether option index is cut off by the mask. If it is, the list slides, within its ends,
    /// just far enough to show it whole at the nearer edge.
    /// </summary>
    public bool IsCovered(int index)
    {
        Transform list = window.transform.GetChild(0).GetChild(0).GetChild(0);
        GridLayoutGroup grid = list.GetComponent<GridLayoutGroup>();
        float itemWid = grid.cellSize.x + grid.spacing.x;
        float maskWid = itemWid * count - grid.spacing.x - 2 * offset;
        // Positions from the mask's left edge.
        float scrolled = offset - list.localPosition.x;
        float left = index * itemWid - scrolled;
        float right = left + grid.cellSize.x;
        if (left >= 0 && right <= maskWid)
        {
            return false;
        }
        scrolled += left < 0 ? left : right - maskWid;
        scrolled = Mathf.Min(Mathf.Max(scrolled, 0f), 2 * offset);
        list.localPosition = new Vector3(offset - scrolled, list.localPosition.y, list.localPosition.z);
        return true;
    }
}
