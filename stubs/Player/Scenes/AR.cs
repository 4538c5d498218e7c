// Stand-in for Unity's scenes: the AR showroom scene (loaded beside Loading from its scene bundle). Made here: what
// the code reaches through a static instance (the host app's receiver CarSelect, the back-to-app button with its
// click, off until the host's ids come, the SDK canvas's alert, the sound manager with its door sounds, the hint
// panel, the share window's FaceManager), the scene's EventSystem, the enquiry form (EnquiryUI, asked for as
// TryDriveUI) and the dealer page, both closed, the arrow's two images (the arrow and its aniMg), and the templates
// that the code reaches by child index: the car list item, the price item, the modify button and each modify
// window's option item. The speed-test panel starts closed (scaled to zero).
// The car prefabs (loaded from the car's bundle in this scene) are not written either: their parts that the code
// reaches by index or through a static instance, or that nothing else would add, are made here: the car's
// AllResources with its materials (body and roof, and one paint of each per colour option), the modify options
// (ModifyData: the key|label groups Color and Hub and their name|label options), the billboard's review slots,
// the road's markers, the animated hot spots (ModelPoint) of the front left door, the skylight and the trunk, the
// front left lamp's hot spot, and the hot point panel's texts.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public static void AR()
        {
            new GameObject("CarSelect").AddComponent<CarSelect>();
            BackToApp back = GameObject.Find("Canvas_SDK/ButtonBacktoapp").AddComponent<BackToApp>();
            back.GetComponent<Button>().onClick.AddListener(back.BackMethod);
            back.GetComponent<Button>().enabled = false;
            GameObject.Find("Canvas_SDK/WindowAlert").AddComponent<AlertUI>();
            SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            sound.opendoor = AudioClip.Create("opendoor", 44100, 1, 44100, false);
            sound.closedoor = AudioClip.Create("closedoor", 44100, 1, 44100, false);
            new GameObject("Share").AddComponent<FaceManager>();
            GameObject.Find("MainCanvas/EventSystem").AddComponent<EventSystem>();
            GameObject.Find("MainCanvas/Hint").AddComponent<HintManager>();
            GameObject.Find("MainCanvas/CarList/Mask/Grid/Item");
            GameObject.Find("MainCanvas/PriceList/Mask/Grid/Item");
            GameObject.Find("MainCanvas/MainMenu/btnModify/ModifyMenu/btnModifyItem");
            GameObject.Find("MainCanvas/Color/SliderList/Mask/Grid/Item");
            GameObject.Find("MainCanvas/Hub/SliderList/Mask/Grid/Item");
            GameObject.Find("MainCanvas/SpeedTest").transform.localScale = Vector3.zero;
            GameObject.Find("MainCanvas/BookDrivePanel").AddComponent<EnquiryUI>().gameObject.SetActive(false);
            GameObject.Find("MainCanvas/AgencyPanel").SetActive(false);
            GameObject.Find("MainCanvas/arrow").AddComponent<Image>();
            GameObject.Find("MainCanvas/arrow/aniMg").AddComponent<Image>();
            Engine.PrefabBuilder = CarPrefab;
        }

        static void CarPrefab(GameObject car)
        {
            AllResources res = car.AddComponent<AllResources>();
            res.carBody = Paint("carBody", Color.black);
            res.material = new[] { Paint("red", Color.red), Paint("white", Color.white) };
            res.cartop = Paint("cartop", Color.black);
            res.cartops = new[] { Paint("red", Color.red), Paint("white", Color.white) };
            res.frontMat = Paint("frontMat", Color.white);
            res.backMat = Paint("backMat", Color.white);
            Part(car.transform, "ModifyData/Color|车色/red|红色");
            Part(car.transform, "ModifyData/Color|车色/white|白色");
            Part(car.transform, "ModifyData/Hub|轮毂/Hub0|经典");
            Part(car.transform, "ModifyData/Hub|轮毂/Hub1|运动");
            Transform body = Part(car.transform, "CarModels/Body");
            Part(body, "CARItem/Billboard/1");
            Part(body, "CARItem/Billboard/2");
            Part(body, "Road/HubPoint/Line0/End");
            Part(body, "Road/BrakePoint/Line0/End");
            Opening(Part(body, "CarShell/Door_FrontLeft/Ani_DoorFL"));
            Opening(Part(body, "CarShell/Skylight"));
            Opening(Part(body, "CarShell/Ani_Trunk"));
            Part(body, "CarShell/Shell_LightFL").gameObject.AddComponent<ModelPoint>().modelType = ModelPoint.ModelType.ShowHide;
            Transform text = Part(car.transform, "imgCanvas").gameObject.AddComponent<HotPimgCanvas>().textHotpoint.transform;
            Part(text, "Title").gameObject.AddComponent<Text>();
            Part(text, "Content").gameObject.AddComponent<Text>();
        }

        // A hot spot that plays its own open and close animation.
        static void Opening(Transform part)
        {
            part.gameObject.AddComponent<Animation>().clip = new AnimationClip();
            part.gameObject.AddComponent<ModelPoint>().modelType = ModelPoint.ModelType.animation;
        }

        static Material Paint(string name, Color color)
        {
            return new Material(Shader.Find("Standard")) { name = name, color = color };
        }

        // The part at a path of names ('|' stands for the '/' inside a name), made where missing.
        static Transform Part(Transform parent, string path)
        {
            foreach (string name in path.Split('/'))
            {
                string n = name.Replace('|', '/');
                Transform next = null;
                foreach (Transform child in parent)
                    if (child.name == n) next = child;
                if (next == null)
                {
                    next = new GameObject(n).transform;
                    next.SetParent(parent, false);
                }
                parent = next;
            }
            return parent;
        }
    }
}
