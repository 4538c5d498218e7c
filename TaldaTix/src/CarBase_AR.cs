/*
 * An AR car that, once InitCar runs, links itself to the AR UI and attaches its model, animator,
 * modification-data and interaction components. It then fills the model and UI from the current AR
 * load source: interior textures, hot points, sounds, price cards, evaluation billboards, and the
 * dealer and test-drive forms. Several loaders remove or clear the load-source entries they
 * consume, so each one works only once per load. DestroyCar undoes this by deleting generated UI
 * children while keeping each container's first child for the next car.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CarBase_AR : CarBase
{
    public CarBase_AR(string id, string series, string name)
        : base(id, series, name)
    {
        hotPointDic = new Dictionary<string, HotPointInfo>();
    }
    private Dictionary<string, HotPointInfo> hotPointDic;
    public Dictionary<string, HotPointInfo> HotPointDic
    {
        get { return hotPointDic; }
        set { hotPointDic = value; }
    }

    public ENV_AR uiManager;
    LoadSource_AR loadSource;

    public bool canCarClickAni = true;

    public override void InitCar()
    {
        netInteractionManager = NetInteractionManager.Instance();

        loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR;
        // SetOwnerCar returns the UI manager whose windows and buttons the Init methods below
        // read, so it has to be set before they run.
        uiManager = ENV_AR.Instance().SetOwnerCar(this);
        this.AddComponent<ModelComponent>();
        this.AddComponent<AnimatorComponent>();
        this.AddComponent<ModifyDataComponent>();
        this.AddComponent<ARInteractiveComponent>();
        InitOutCar();
        InitInCar();
        InitHotPoint();
        InitSound();
        InitText();
        InitForm();
        // Started through Tool's coroutine runner, so InitCar returns before the cleanup finishes.
        Tool.Instance().StartCustomCoroutine(ClearBundle());
    }

    public IEnumerator ClearBundle()
    {
        AssetBundles.AssetBundleManager.UnloadAllAssetBundleWithoutScene();
        // Object.Destroy takes effect at the end of the frame, so the loop yields once per
        // destroy; without the yield, Find would keep returning the same object and the loop would
        // never end. The loop stops once no object named AssetBundleManager is found.
        while (true)
        {
            GameObject go = GameObject.Find("AssetBundleManager");
            if (go != null)
            {
                Object.Destroy(go);
                yield return null;
            }
            else
            {
                break;
            }
        }
    }

    public void InitModel()
    {

    }

    public void InitOutCar()
    {
    }

    public void InitInCar()
    {
        Texture2D texture;
        // The _main, _second and _back textures for this carId (carId X gives the key X_main) each
        // go to the AllResources on CarModel's grandparent and are then removed from the load
        // source. A missing key or a null entry leaves the current texture as it was.
        if (loadSource.DicTexture.ContainsKey(carId + "_main"))
        {
            texture = loadSource.DicTexture[carId + "_main"];
            if (texture != null)
            {
                CarModel.parent.parent.GetComponent<AllResources>().main_Texture = texture;
                loadSource.DicTexture.Remove(carId + "_main");
            }
        }
        if (loadSource.DicTexture.ContainsKey(carId + "_second"))
        {
            texture = loadSource.DicTexture[carId + "_second"];
            if (texture != null)
            {
                CarModel.parent.parent.GetComponent<AllResources>().second_Texture = texture;
                loadSource.DicTexture.Remove(carId + "_second");
            }
        }
        if (loadSource.DicTexture.ContainsKey(carId + "_back"))
        {
            texture = loadSource.DicTexture[carId + "_back"];
            if (texture != null)
            {
                CarModel.parent.parent.GetComponent<AllResources>().back_Texture = texture;
                loadSource.DicTexture.Remove(carId + "_back");
            }
        }
    }

    public void InitHotPoint()
    {
        Single<ARHotPointManager>.Instance.Init();
    }

    public void InitHub()
    {
        RemouldMenu.list.Clear();
        // The button list sits three levels down, taking the first child at each level. Button i
        // pairs with the wheel object Wheels_i under Wheel_Parent's parent, so such an object must
        // exist for every button.
        Transform parent = uiManager.windowHub.transform.GetChild(0).GetChild(0).GetChild(0);
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).GetComponent<RemouldItemButton>().Init();
            GetComponent<ModelComponent>().Wheel_Parent.parent.Find("Wheels_" + i).gameObject.SetActive(false);
        }
        // After every wheel set is hidden, set 0 is shown and logged under the first button's name
        // as the default.
        GetComponent<ModelComponent>().Wheel_Parent.parent.Find("Wheels_" + 0).gameObject.SetActive(true);
        netInteractionManager.GetComponent<BackstageBehaviorLog_AR>().ModifyHub(parent.GetChild(0).name);
    }

    public void InitColor()
    {
        uiManager.windowColor.GetComponent<LogOfButton>().Init();
        netInteractionManager.GetComponent<BackstageBehaviorLog_AR>().ModifyColor("red");
    }

    public void InitSound()
    {
        AudioManager.Instance().InitSoundInfo();
    }

    public void InitText()
    {
        InitPrice();
        InitEvaluate();
        InitAdvertise();
    }

    public void InitPrice()
    {
        // Clones the grid's first child once per price entry, names the clones 0, 1, 2 and so on,
        // and then destroys that template.
        Transform parent = uiManager.windowPrice.transform.Find("Mask/Grid");
        Transform template = parent.GetChild(0);
        List<PriceInfo> infos = loadSource.PriceInfo;
        for (int i = 0; i < infos.Count; i++)
        {
            Transform trans = GameObject.Instantiate(template.gameObject).transform;
            trans.SetParent(parent);
            trans.Find("Price").GetComponent<UnityEngine.UI.Text>().text = infos[i].price;
            trans.Find("Detail").GetComponent<UnityEngine.UI.Text>().text = infos[i].info;
            trans.name = i.ToString();
            trans.localScale = Vector3.one;
        }
        GameObject.Destroy(template.gameObject);
        float contentWidth, gridWidth;
        float cellWidth = parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.x;
        cellWidth += parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x;
        float count = infos.Count;
        // The mask shows at most three cards. With cell 200 and spacing 20, five entries give
        // contentWidth 3×220−20 = 640 and gridWidth 5×220−20 = 1080. The grid is then shifted by
        // 1080/2−640/2 = 220, so with centred pivots its left edge meets the mask's left edge.
        contentWidth = cellWidth * (count > 3 ? 3 : count) - parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x;
        parent.parent.localPosition = new Vector3(0f, 0f, 0f);
        parent.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentWidth);
        gridWidth = cellWidth * count - parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x;
        parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridWidth);
        parent.localPosition = new Vector3(gridWidth / 2f - contentWidth / 2f, 0f, 0f);
        parent.parent.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = new Vector2(contentWidth, parent.parent.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y);
        uiManager.BtnsDic[ButtonName.BtnPrice].btnGO.GetComponent<UIElasticityEffect>().ResetState();
        uiManager.BtnsDic[ButtonName.BtnPrice].btnGO.GetComponent<UIElasticityEffect>().Close();
        // Cleared after use, so calling this again without reloading builds no cards.
        loadSource.PriceInfo.Clear();
    }

    public void InitEvaluate()
    {
        //为了抽离出广告语，单独声明主画布
        uiManager.mainCanvas = GameObject.Find("MainCanvas");
        Transform bill = uiManager.mainCanvas.transform.Find("BillUI");
        List<EvaluateInfo> infos = loadSource.EvaluateInfo;
        Transform parent = CarModel.transform.Find("CARItem/Billboard");
        Transform scoreTemp = bill.transform.Find("score");
        Transform peopleTemp = bill.transform.Find("people");
        Transform image = bill.transform.Find("ScrollView/Viewport/Content/mask");
        // Entry 0 carries the overall score in info and the participant count in text. Each later
        // entry names a one-based billboard line in info, so info "3" fills child 2, and a line
        // whose text is empty stays hidden.
        for (int i = 1; i < infos.Count; i++)
        {
            int index = int.Parse(infos[i].info);
            parent.GetChild(index - 1).GetComponent<UnityEngine.UI.Text>().text = infos[i].text;
            parent.GetChild(index - 1).gameObject.SetActive(true);
            if (parent.GetChild(index - 1).GetComponent<UnityEngine.UI.Text>().text == string.Empty)
            {
                parent.GetChild(index - 1).gameObject.SetActive(false);
            }
            // The score and count are written inside the loop, so when only entry 0 exists they
            // keep whatever text the Text already held.
            scoreTemp.GetComponent<UnityEngine.UI.Text>().text = infos[0].info;
            peopleTemp.GetComponent<UnityEngine.UI.Text>().text = infos[0].text + "人参与";
        }
        parent.GetComponent<BillboardEngine>().InitTransform();
        parent.GetComponent<BillboardEngine>().SetBillboardTarget();
        float score = float.Parse(scoreTemp.GetComponent<UnityEngine.UI.Text>().text);
        // The score out of five becomes the fill fraction, so 4.5 gives 0.9. float.Parse throws if
        // the text is not a number.
        image.GetComponent<UnityEngine.UI.Image>().fillAmount = score / 5;
        loadSource.EvaluateInfo.Clear();
    }

    public void InitAdvertise()
    {

    }

    public void InitCarTest()
    {
        // Indexing throws KeyNotFoundException if a texture is missing. Renderer.material gives
        // each renderer its own copy of the material.
        GetComponent<ModelComponent>().Road.GetComponent<Renderer>().material.SetTexture("_MainTex", loadSource.DicTexture["Road"]);
        GetComponent<ModelComponent>().Road.GetComponent<Renderer>().material.SetTexture("_DetaildMap", loadSource.DicTexture["RoadMask"]);
        GetComponent<ModelComponent>().WindTunnel.GetComponent<Renderer>().material.SetTexture("_MainTex", loadSource.DicTexture["WindTunnel"]);
        GetComponent<ModelComponent>().WindTunnel.GetComponent<Renderer>().material.SetTexture("_DetaildMap", loadSource.DicTexture["WindTunnelMask"]);
        AllResources.Instance.backMat.SetTexture("_MainTex", loadSource.DicTexture["Light_1"]);
        // Light_1 stays in the dictionary, because AllResources.ObjPosition also reads it.
        loadSource.DicTexture.Remove("Road");
        loadSource.DicTexture.Remove("RoadMask");
        loadSource.DicTexture.Remove("WindTunnel");
        loadSource.DicTexture.Remove("WindTunnelMask");
    }

    public void InitForm()
    {
        uiManager.BtnsDic[ButtonName.BtnAgency].window.GetComponent<DealerUI>().Init();
        uiManager.BtnsDic[ButtonName.BtnBookDrive].window.GetComponent<TryDriveUI>().Init();
    }

    public override void DestroyCar()
    {
        netInteractionManager = null;
        // Returns here once the components have been removed, so a repeated call does nothing past
        // this point.
        if (GetComponent<ModelComponent>() == null) return;
        GameObject.Destroy(GetComponent<ModelComponent>().CarPrefab.gameObject);
        GameObject.Destroy(GetComponent<ModelComponent>().InCarBall.gameObject);
        uiManager.windowColor.GetComponent<LogOfButton>().ResetColor();
        Transform parent;
        // Deletes every child except the first in each modification window's list. Destroy is
        // deferred to the end of the frame, so childCount stays the same while the loop runs.
        foreach (ModifyData item in GetComponent<ModifyDataComponent>().dataList)
        {
            parent = item.window.GetChild(0).GetChild(0).GetChild(0);
            for (int i = 1; i < parent.childCount; i++)
            {
                GameObject.Destroy(parent.GetChild(i).gameObject);
            }
        }
        parent = uiManager.modifyMenu.transform;
        for (int i = 1; i < parent.childCount; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
        // Keeps only child 0, which after InitPrice is the clone named 0 rather than the original
        // template. That clone becomes the template for the next car's cards.
        parent = uiManager.windowPrice.transform.Find("Mask/Grid");
        for (int i = 1; i < parent.childCount; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
        RemoveComponent(COMPONENT_TYPE.ModelComponent);
        RemoveComponent(COMPONENT_TYPE.DriveComponent);
        RemoveComponent(COMPONENT_TYPE.AnimatorComponent);
        RemoveComponent(COMPONENT_TYPE.ModifyDataComponent);
    }
}
