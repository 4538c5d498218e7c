/*
 * Builds the car modification menu from a scene node named ModifyData. Its children are categories
 * and their children are options, each named with a '/' and each carrying an Image sprite. For
 * each category, InitComponent finds the matching window, and InstantiateData fills its scrolling
 * list by cloning a template item, sizes viewport and content, and clones the menu's template
 * button for it. Templates and the data node are then destroyed, and LayoutClose, 0.1 s later,
 * freezes the layouts, places each window beside its button and closes everything. dataList,
 * arrowShowTimeList and the data node's children share one index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModifyDataComponent : BaseComponent {


    /// <summary>
    /// Holds one entry per category, in data-node order; InstantiateData fills in btn.
    /// </summary>
    public List<ModifyData> dataList;

    private Transform dataParent;
    private int modifyCount;
    private ENV_AR uiManager;
    private List<int> arrowShowTimeList;
    /// <summary>
    /// Horizontal gap from the template button to the colour window, used to place every window
    /// beside its own button.
    /// </summary>
    public float disBtnAndList;

    public ModifyDataComponent(){
        dataList = new List<ModifyData>();
        componentType = COMPONENT_TYPE.ModifyDataComponent;
        arrowShowTimeList = new List<int>();
    }

    public override void InitComponent () {        
        dataParent = owner.CarModel.parent.parent.Find("ModifyData");//改装数据父对象
        uiManager = ENV_AR.Instance();

        // The template button is moved to the menu's origin before the gap is measured, and the
        // gap is taken before the template is destroyed below.
        uiManager.modifyMenu.transform.GetChild(0).localPosition = Vector3.zero;
        disBtnAndList = uiManager.windowColor.transform.position.x - uiManager.modifyMenu.transform.GetChild(0).position.x;

        // The grid lays out the cloned buttons; LayoutClose disables it again so later manual
        // moves are kept.
        uiManager.modifyMenu.GetComponent<GridLayoutGroup>().enabled = true;
        modifyCount = 0;

        for (int i = 0; i < dataParent.childCount; i++){
            string windowGOName = dataParent.GetChild(i).name;//改装选项的名称

            Transform modifyWindow = uiManager.GetModifyWindowByName(windowGOName);//播放动画的窗口对应的列表U
            dataList.Add(new ModifyData(modifyWindow.name, modifyWindow));

            // InstantiateData reads dataParent.GetChild(modifyCount) and dataList[modifyCount]. The
            // Add above and the increment after must stay in this order.
            InstantiateData(modifyWindow);
            modifyCount++;
        }
        // Clones are appended after the template, so GetChild(0) stays the template for every
        // category until it is destroyed here.
        GameObject.Destroy(uiManager.modifyMenu.transform.GetChild(0).gameObject);
        GameObject.Destroy(dataParent.gameObject);
        Tool.Instance().StartCustomCoroutine(LayoutClose());
    }

    private IEnumerator LayoutClose(){
        // The short wait lets the layout groups place their children before they are disabled.
        yield return new WaitForSeconds(0.1f);
        uiManager.modifyMenu.GetComponent<GridLayoutGroup>().enabled = false;

        for (int i = 0; i < dataList.Count; i++)
        {
            dataList[i].window.GetComponent<GridLayoutGroup>().enabled = false;
            dataList[i].window.position = dataList[i].btn.position + new Vector3(disBtnAndList, 0f, 0f);
            // The first window has no UIFollowEffect, since InstantiateData removes it.
            if (dataList[i].window.GetComponent<UIFollowEffect> () != null) {
                dataList [i].window.GetComponent<UIFollowEffect> ().FollowStart ();
            }
            dataList[i].btn.GetComponent<UIElasticityEffect>().ResetState();
            dataList[i].btn.GetComponent<UIElasticityEffect>().Close();
        }

        uiManager.BtnsDic[ButtonName.BtnModify].btnGO.GetComponent<UIElasticityEffect>().ResetState();
        uiManager.BtnsDic[ButtonName.BtnModify].btnGO.GetComponent<UIElasticityEffect>().Close();
        (owner as CarBase_AR).InitColor();
        (owner as CarBase_AR).InitHub();
        MainMenu.canClick = true;
    }

    private void InstantiateData(Transform window){
        Transform itemOriginal, itemTemporary;
        Transform dataNode = dataParent.GetChild(modifyCount);

        // Names must contain a '/', because title[1] and content[1] are read. The part before the
        // slash picks Color or Hub handling and forms the button key.
        string[] title = dataNode.name.Split('/');

        window.GetComponent<GridLayoutGroup>().enabled = true;
        // The template item sits four levels down. Clones go under its parent, the scroll content,
        // and only the first option starts selected.
        itemOriginal = window.GetChild(0).GetChild(0).GetChild(0).GetChild(0);//获取内容物体的每一项

       
        for (int i = 0; i < dataNode.childCount; i++){
            itemTemporary = GameObject.Instantiate<Transform>(itemOriginal);
            itemTemporary.SetParent(window.GetChild(0).GetChild(0).GetChild(0));
            string[] content = dataNode.GetChild(i).name.Split('/');
            if (title[0].Contains("Color")){
                ColorData(content[0], itemTemporary, dataNode.GetChild(i));
            }else if (title[0].Contains("Hub")){
                HubData(content[0], itemTemporary, dataNode.GetChild(i));
            }

            bool isSelect = i == 0 ? true: false;
            itemTemporary.Find("Select").gameObject.SetActive(isSelect);
            itemTemporary.Find("Select/Info/Text").GetComponent<Text>().text = content[1];
            itemTemporary.localScale = Vector3.one;
        }


        float viewportWidth, contentWidth, itemWid;
        float itemsWidth_OnePage = 0;
        itemWid = itemOriginal.parent.GetComponent<GridLayoutGroup>().cellSize.x;
        itemWid += itemOriginal.parent.GetComponent<GridLayoutGroup>().spacing.x;
        int count = dataNode.childCount;
        // With more than 5 options, the viewport shows 5 items plus 140 extra width and the arrow
        // image is on.
        itemsWidth_OnePage = count > 5 ? 140 : 0;

        window.GetChild(0).GetChild(0).Find("Arrow").GetComponent<Image>().enabled = count > 5 ? true : false;
        // E.g. cell 100, spacing 10 and 7 options: itemWid 110, viewportWidth = 110*5 - 10 + 140 =
        // 680, contentWidth = 110*7 - 10 = 760, offset (760-680)/2 = 40. With 3 options,
        // viewportWidth = contentWidth = 320 and the offset is 0.
        viewportWidth = itemWid * (count > 5 ? 5 : count) - itemOriginal.parent.GetComponent<GridLayoutGroup>().spacing.x + itemsWidth_OnePage;

        itemOriginal.parent.parent.localPosition = new Vector3 (0, 0, 0);
        itemOriginal.parent.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewportWidth);

        contentWidth = itemWid * count - itemOriginal.parent.GetComponent<GridLayoutGroup>().spacing.x;
        itemOriginal.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentWidth);
        itemOriginal.parent.localPosition = new Vector3(contentWidth / 2 - viewportWidth / 2, 0, 0);
        window.GetComponent<GridLayoutGroup>().cellSize = new Vector2(viewportWidth, window.GetComponent<GridLayoutGroup>().cellSize.y);
        // One 0 per category keeps arrowShowTimeList index-aligned with dataList.
        arrowShowTimeList.Add(0);
        (uiManager.BtnsDic["btnSecond" + title[0]] as BtnModifyBase).SetData((contentWidth - viewportWidth) / 2, count);

        GameObject.Destroy(itemOriginal.gameObject);

        #region ModifyBtn
        // This is the same template button measured in InitComponent, and the clone's name matches
        // the BtnsDic key used above.
        itemOriginal = uiManager.modifyMenu.transform.GetChild(0);
        itemTemporary = GameObject.Instantiate<Transform>(itemOriginal);
        itemTemporary.SetParent(uiManager.modifyMenu.transform);
        itemTemporary.GetComponent<Image>().enabled = true;
        itemTemporary.name = "btnSecond" + title[0];
        itemTemporary.Find("Select").GetComponent<Image>().enabled = true;

        itemTemporary.Find("Text").GetComponent<Text>().text = title[1];
        itemTemporary.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
        itemTemporary.Find("Text").GetComponent<Text>().enabled = true;
        itemTemporary.Find("Icon").GetComponent<Image>().sprite = dataNode.GetComponent<Image>().sprite;
        itemTemporary.Find("Icon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        itemTemporary.Find("Icon").GetComponent<Image>().enabled = true;


        itemTemporary.GetComponent<UIElasticityEffect>().gridParent = window.transform;
        itemTemporary.GetComponent<UIElasticityEffect>().gp = window.GetComponent<GridLayoutGroup>();

        itemTemporary.GetComponent<UIElasticityEffect>().ResetState();
        itemTemporary.GetComponent<UIElasticityEffect>().Init();

        EventTriggerListener.Get(itemTemporary.gameObject).onClick = uiManager.mainMenu.GetComponent<MainMenu>().ClickMethod;
        dataList[modifyCount].btn = itemTemporary;

        uiManager.mainMenu.GetComponent<MainMenu>().SetModifyBtnObj(itemTemporary.gameObject);

        //窗口出现的动画
        if (modifyCount == 0){
            //如果是列表第一个的话
            Component.Destroy(window.GetComponent<UIFollowEffect>());
        }else{
            window.GetComponent<UIFollowEffect>().targetBtn = uiManager.mainMenu.GetComponent<MainMenu>().GetModifyBtnByName(dataList[modifyCount - 1].window.name).transform;
            window.GetComponent<UIFollowEffect>().targetList = dataList[modifyCount - 1].window;
            window.GetComponent<UIFollowEffect>().listBtn = itemTemporary;
            window.GetComponent<UIFollowEffect>().list = window.transform;
            window.GetComponent<UIFollowEffect>().disListBtn = disBtnAndList;
        }
        #endregion
    }

    //改装数据 颜色
    private void ColorData(string name, Transform self, Transform data){
        self.name = name;
        Vector3 position = data.transform.localPosition;
        self.GetComponent<Image>().sprite = data.GetComponent<Image>().sprite;
    }
    //改装数据 轮毂
    private void HubData(string name, Transform self, Transform data){
        self.name = name;
        self.GetComponent<Image>().sprite = data.GetComponent<Image>().sprite;
    }

    #region Method

    public void ArrowShowOnce(string targetName){
        for (int i = 0; i < dataList.Count; i++){
            // The first entry in list order whose name is contained in targetName is used. The
            // first hit shows the arrow for 3 s; later hits hide it at once.
            if (targetName.Contains(dataList[i].name)){
                if (arrowShowTimeList[i] == 0){
                    Tool.Instance().StartCustomCoroutine(Show3s(i));
                    arrowShowTimeList[i] = 1;
                }else{
                    dataList[i].window.Find("SliderList/Mask/Arrow").gameObject.SetActive(false);
                }
                break;
            }
        }
    }
    private IEnumerator Show3s(int order){
        dataList[order].window.Find("SliderList/Mask/Arrow").gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        dataList[order].window.Find("SliderList/Mask/Arrow").gameObject.SetActive(false);
    }
    #endregion
}
