// Stand-in for Unity's scenes: the rest of the VR showroom scene (VR.cs calls it): the showroom's roots
// Environment_Exhi (gaze EventSystem, the head, the gaze circle) and Car (the turntable picture
// layers, the seat groups with their seat buttons, the car key and its drive movie, the in-car music), the movie
// canvas's play button and the intro movie (VideoObjects), the parameter list (GameCanvas/mask), and the
// parts of MainCanvas that the code reaches by child index or that only the scene adds (hub and window options,
// rotate and trunk buttons, recenter and help, the price window's quotation, test-drive order and compare
// panels, the configuration compare, the comparison pictures). Parts that the scene holds hidden or folded start so.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using TaldaTix.ConfigIT.client.VRShowRoom;

namespace Player
{
    public static partial class Scenes
    {
        internal static void VRShowroom()
        {
            Transform env = GameObject.Find("Environment_Exhi").transform;
            env.Find("EventSystem").gameObject.AddComponent<EventSystem>();
            GameObject head = env.Find("CardboardMain/Head").gameObject;
            head.AddComponent<ViewRotate>();
            head.AddComponent<CardboardHead>();
            head.transform.Find("MainCamera/CamCanvas/circle").gameObject.AddComponent<Circle>();

            Transform outCar = GameObject.Find("Car/OutCar").transform;
            Layer(outCar.Find("CarTexBase/CarTexColor"), TextureTypeEnum.ColorImage);
            Layer(outCar.Find("CarTexBase/CarTexModify/Hub"), TextureTypeEnum.Hub);
            Layer(outCar.Find("CarTexBase/CarTexModify/Window"), TextureTypeEnum.Window);

            Transform inCar = GameObject.Find("Car/InCar").transform;
            string[] seats = { "Main", "Second", "Back" };
            foreach (string seat in seats)
                foreach (string other in seats)
                    if (other != seat)
                        inCar.Find("MenuCanvas/" + seat + "/BtnSeatParent/" + other.ToLower()).gameObject.AddComponent<Button>();
            inCar.Find("MenuCanvas/Main/BtnOutCar").gameObject.AddComponent<BtnOutCar_VR>();
            Carkey key = inCar.Find("MenuCanvas/Main/start").gameObject.AddComponent<Carkey>();
            VideoManager movie = inCar.Find("videoSpheredrive").gameObject.AddComponent<VideoManager>();
            GameObject ball = movie.transform.Find("MovieBall").gameObject;
            ball.AddComponent<VideoPlayerControl>().videoPlayer = ball.AddComponent<VideoPlayer>();
            movie.InteriorBall = inCar.Find("InteriorBall").gameObject;
            movie.MenuCanvas = inCar.Find("MenuCanvas").gameObject;
            // A blank made for a field that the scene sets is dropped, so that Find does not take it.
            Object.DestroyImmediate(key.videoSpheredrive);
            key.videoSpheredrive = movie.gameObject;
            key.envir = env.gameObject;
            BtnChangeMusic music = inCar.Find("Music/OpenMusicList").gameObject.AddComponent<BtnChangeMusic>();
            music.musicBtnGroup.transform.SetParent(music.transform.parent, false);
            foreach (string button in new[] { "Switch_Btn", "Music01_Btn", "Music02_Btn", "Music03_Btn" })
                music.musicBtnGroup.transform.Find(button);
            music.musicBtnGroup.SetActive(false);
            music.transPoints = new[] { inCar.Find("MusicPoints/main"), inCar.Find("MusicPoints/second"), inCar.Find("MusicPoints/back") };

            // The intro movie, hidden by its VideoManager's Start; the movie buttons, whose Awake finds both movies.
            GameObject.Find("VideoObjects").AddComponent<VideoManager>();
            GameObject movies = GameObject.Find("All/MovieCanvas/Movies");
            movies.SetActive(false);
            BtnPlayMovie play = movies.AddComponent<BtnPlayMovie>();
            Object.DestroyImmediate(play.BtnPlay);
            Object.DestroyImmediate(play.videoSphere);
            Object.DestroyImmediate(play.videoSpheredrive);
            play.BtnPlay = movies.transform.Find("humu_drive/play_drive").gameObject;
            play.videoSphere = play.videoSpheredrive = null;
            movies.SetActive(true);

            // The parameter list: the description slides in its mask; the picture show has two Image slides.
            CGtext list = GameObject.Find("GameCanvas/mask").AddComponent<CGtext>();
            Object.DestroyImmediate(list.btns);
            list.btns = list.transform.Find("text/Button").gameObject;
            list.ppt.transform.Find("left");
            list.ppt.transform.Find("right");
            list.posY_max = 300;
            list.speedY = 600;

            Transform canvas = GameObject.Find("MainCanvas").transform;
            Transform modify = canvas.Find("ModifyCanvas");
            modify.Find("ModifyColor").localScale = new Vector3(0, 1, 1);
            Options(modify.Find("ModifyWindow"), "transparent", "black", "window_bg");
            Options(modify.Find("ModifyHub_l"), "null", "white", "hub_bg");
            Options(modify.Find("ModifyHub_r"), "null", "white", "hub_bg");
            canvas.Find("RotateCanvas").gameObject.AddComponent<BtnRotCar>();
            canvas.Find("RotateCanvas").gameObject.AddComponent<BtnTrunk>();
            canvas.Find("RecenterCanvas").gameObject.AddComponent<Recenter>();
            canvas.Find("RecenterCanvas/btnHelp").gameObject.AddComponent<BtnHelp>().window_help = canvas.Find("RecenterCanvas/HelpWindow").gameObject;
            canvas.Find("PriceCanvas").localScale = new Vector3(0, 1, 1);
            canvas.Find("PriceCanvas/Quotation").gameObject.AddComponent<Quotation>();
            canvas.Find("PriceCanvas/Deal").gameObject.AddComponent<DealManager>().btn_queding.AddComponent<SendConfirmMessage>();
            canvas.Find("ConfigurationCanvas").gameObject.AddComponent<ConfigurationCompare>();
            canvas.Find("PriceCanvas/Compare").gameObject.AddComponent<DataCompare>();
            OutcarCG cg = canvas.Find("CGCanvas/window_CG").gameObject.AddComponent<OutcarCG>();
            cg.transform.Find("name");  // the own car's label beside OwnText
            canvas.Find("CGCanvas").gameObject.AddComponent<ComGameUI>().window_CG = cg.gameObject;

            // Shown by VRScene once the showroom is set up, the dark boxes over a panel or a seat change, the inside on
            // entering the car.
            foreach (string part in new[] { "EventSystem", "ModeCanvas", "CardboardMain", "DarkBox/skyboxAn", "DarkBox/InOutCarSkyBox" })
                env.Find(part).gameObject.SetActive(false);
            canvas.Find("RecenterCanvas").gameObject.SetActive(false);
            canvas.Find("RecenterCanvas/HelpWindow").gameObject.SetActive(false);
            inCar.gameObject.SetActive(false);
        }

        static void Layer(Transform layer, TextureTypeEnum type)
        {
            layer.gameObject.AddComponent<CarTexture>().TextureType = type;
        }

        // Option buttons, each with its selection mark as child 0; the options (the first two) start folded
        // behind the last button.
        static void Options(Transform group, params string[] names)
        {
            foreach (string name in names)
                group.Find(name + "/Mark").gameObject.SetActive(false);
            group.GetChild(0).gameObject.SetActive(false);
            group.GetChild(1).gameObject.SetActive(false);
        }
    }
}
