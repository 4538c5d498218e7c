using System;
using System.Collections.Generic;
using TaldaTix.ConfigIT.client.VRShowRoom;
using UnityEngine;
using Xunit;

namespace TaldaTix.Tests
{
    // The VR showroom on the headset: entered through the select canvas, its menus and panels run by gaze.
    [Collection("game")]
    public class VRTests : IDisposable
    {
        const string Grid = "Canvas/SelectCanvas/SelectMask/Grid/";
        const string Menu = "MainCanvas/MainMenuCanvas/";
        const string Seats = "Car/InCar/MenuCanvas/";

        public VRTests()
        {
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
            Input.gyro.attitude = Quaternion.identity;
        }

        static bool Shown(string path)
        {
            GameObject go = Game.Find(path);
            return go != null && go.activeInHierarchy;
        }

        // The gaze enters the object and dwells past the circle's two seconds.
        static void Gaze(string path)
        {
            Game.Do("enter " + path);
            Game.Do("wait 2.1");
        }

        static CarBase_VR Car
        {
            get { return MyCarManager_VR.Instance().CurrentCar; }
        }

        // Boots the headset, downloads VR and enters it: the car is on show, in its first colour.
        static void EnterVR()
        {
            Game.Boot(pico: true);
            Assert.True(Game.RunUntil(() => Shown(Grid + "VR/DownLoad")));
            Gaze(Grid + "VR/DownLoad");
            Assert.True(Game.RunUntil(() => Shown("Canvas/WindowAlert")));
            Gaze("Canvas/WindowAlert/btnYes");
            Assert.True(Game.RunUntil(() => Shown(Grid + "VR/Yes"), 20));
            Gaze(Grid + "VR/Yes");
            Assert.True(Game.RunUntil(() => Car != null && Shown("Environment_Exhi/CardboardMain"), 20));
        }

        // Gets in by the menu and waits for the fade to end.
        static void EnterCar()
        {
            Gaze(Menu + "btnEnterCar");
            Assert.True(Game.RunUntil(() => GlobalControl.InCar && !Shown("Environment_Exhi/DarkBox/InOutCarSkyBox")));
        }

        static string Text(string path)
        {
            return Game.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        // The replies of the server to the requests of one backstage part, from now on.
        static List<BackstageEvent> Replies(InteractionType type)
        {
            var replies = new List<BackstageEvent>();
            EventManager.Instance().AddListener<BackstageEvent>(type.ToString(), e => replies.Add((BackstageEvent)e));
            return replies;
        }

        static string Paint(string layer = "CarTexColor")
        {
            Texture tex = Game.Find("Car/OutCar/CarTexBase/" + layer).GetComponent<Renderer>().material.mainTexture;
            return tex == null ? null : tex.name;
        }

        // The frames the car turns by, frame to frame, over the given seconds.
        static HashSet<int> Turns(float seconds)
        {
            var turns = new HashSet<int>();
            CarRotateComponent rotate = Car.GetComponent<CarRotateComponent>();
            int frames = Game.Find("Car/OutCar/CarTexBase/CarTexColor").GetComponent<CarTexture>().carTexs.Length;
            int last = rotate.texOrder;
            for (float t = 0; t < seconds; t += Engine.FrameStep)
            {
                Engine.Frame();
                if (rotate.texOrder != last) turns.Add((rotate.texOrder - last + frames + 1) % frames - 1);
                last = rotate.texOrder;
            }
            return turns;
        }

        [Fact]
        public void EnterShowsTheCarAndReportsTheScene()
        {
            EnterVR();
            Assert.IsType<VRScene>(MySceneManager.Instance().currentScene);
            Assert.Same(ENV_VR.Instance(), ENVManager.Instance().CurrentManager);
            Assert.Equal(GlobalControl.CAR_ID, Car.CarId);
            Assert.Equal("car01_white_01", Paint());
            List<BackstageEvent> beats = Replies(InteractionType.BaseOperation);
            Game.Do("wait 10.5");
            Assert.Contains(beats, e => e.Url.EndsWith(GlobalControl.heartbeadtsURL) && e.Info.Contains("\"ok\":\"1\""));
        }

        [Fact]
        public void HomeGoesBackToTheStartAndVrOpensAgain()
        {
            EnterVR();
            Gaze(Menu + "btnHome");
            Assert.True(Game.RunUntil(() => Shown(Grid + "VR/Yes")));
            Assert.IsType<MainScene_PICO>(MySceneManager.Instance().currentScene);
            Assert.Null(Car);
            Assert.Null(Game.Find("Car"));
            Gaze(Grid + "VR/Yes");
            Assert.True(Game.RunUntil(() => Car != null && Shown("Environment_Exhi/CardboardMain"), 20));
            Assert.Equal("car01_white_01", Paint());
            Gaze(Menu + "btnColor");
            Gaze("MainCanvas/ModifyCanvas/ModifyColor/red");
            Assert.StartsWith("car01_red_", Paint());
        }

        [Fact]
        public void ColourPaintsTheCarAndIsLogged()
        {
            EnterVR();
            List<BackstageEvent> logs = Replies(InteractionType.BackstageBehaviorLog_VR);
            Gaze(Menu + "btnColor");
            Assert.True(Game.RunUntil(() => Game.Find("MainCanvas/ModifyCanvas/ModifyColor").transform.localScale.x == 1, 1));
            Gaze("MainCanvas/ModifyCanvas/ModifyColor/red");
            Assert.StartsWith("car01_red_", Paint());
            Assert.True(Shown("MainCanvas/ModifyCanvas/ModifyColor/red/Checkmark"));
            Assert.False(Shown("MainCanvas/ModifyCanvas/ModifyColor/white/Checkmark"));
            Assert.True(Game.RunUntil(() => logs.Exists(e => e.IsSuccess && e.Info.Contains("\"ok\":\"1\""))));
        }

        [Fact]
        public void EnterChangeSeatAndLeaveTheCar()
        {
            EnterVR();
            EnterCar();
            Assert.True(Shown(Seats + "Main") && !Shown("Car/OutCar") && !Shown(Menu + "btnHome"));
            Assert.Equal("car01_main", Game.Find("Car/InCar/InteriorBall").GetComponent<Renderer>().material.mainTexture.name);
            Gaze(Seats + "Main/BtnSeatParent/back");
            Assert.True(Game.RunUntil(() => Shown(Seats + "Back") && !Shown(Seats + "Main")));
            Assert.Equal("back", Car.GetComponent<CarInOutChangeSeatComponent>().CurrentSeat);
            Assert.Equal("car01_back", Game.Find("Car/InCar/InteriorBall").GetComponent<Renderer>().material.mainTexture.name);
            Gaze(Seats + "Back/BtnSeatParent/second");
            Assert.True(Game.RunUntil(() => Shown(Seats + "Second") && !Shown(Seats + "Back")));
            Gaze(Seats + "Second/BtnSeatParent/main");
            Assert.True(Game.RunUntil(() => Shown(Seats + "Main/BtnOutCar")));
            Gaze(Seats + "Main/BtnOutCar");
            Assert.True(Game.RunUntil(() => !GlobalControl.InCar && Shown("Car/OutCar") && Shown(Menu + "btnHome")));
            Assert.False(Shown("Car/InCar"));
        }

        [Fact]
        public void TheCarTurnsByItselfByGazeAndToOpenTheTrunk()
        {
            EnterVR();
            Assert.Equal(new HashSet<int> { 1 }, Turns(1));
            Game.Do("enter MainCanvas/RotateCanvas/left");
            Assert.Equal(new HashSet<int> { -1 }, Turns(0.5f));
            Game.Do("exit MainCanvas/RotateCanvas/left");
            Assert.Equal(new HashSet<int> { 1 }, Turns(1));
            Gaze("MainCanvas/RotateCanvas/btnTrunk");
            Game.Do("wait 0.5");
            Assert.Equal(2, Car.GetComponent<CarRotateComponent>().texOrder);
            Assert.Empty(Turns(1));
            Gaze("MainCanvas/RotateCanvas/btnTrunk");
            Assert.NotEmpty(Turns(1));
        }

        [Fact]
        public void HubAndWindowShowTheirLayers()
        {
            EnterVR();
            const string Modify = "MainCanvas/ModifyCanvas/";
            Gaze(Modify + "ModifyHub_l/hub_bg");
            Assert.True(Shown(Modify + "ModifyHub_r/hub19"));
            Gaze(Modify + "ModifyHub_r/hub19");
            Assert.True(Shown("Car/OutCar/CarTexBase/CarTexModify/Hub"));
            Assert.StartsWith("car01_hub19_", Paint("CarTexModify/Hub"));
            Assert.False(Shown(Modify + "ModifyHub_r/hub19"));
            Assert.True(Game.Find(Modify + "ModifyHub_l/hub19/Mark").activeSelf);
            Gaze(Modify + "ModifyWindow/window_bg");
            Gaze(Modify + "ModifyWindow/tint");
            Assert.StartsWith("car01_tint_", Paint("CarTexModify/Window"));
            Gaze(Modify + "ModifyWindow/window_bg");
            Gaze(Modify + "ModifyWindow/clear");
            Assert.False(Shown("Car/OutCar/CarTexBase/CarTexModify/Window"));
        }

        [Fact]
        public void PriceWindowShowsWhatTheHostSends()
        {
            EnterVR();
            const string Price = "MainCanvas/PriceCanvas/";
            Gaze(Menu + "btnPrice");
            Assert.True(Game.RunUntil(() => Game.Find("MainCanvas/PriceCanvas").transform.localScale.x == 1
                && Game.Find("MainCanvas/MainMenuCanvas").transform.localScale.x == 0, 1));
            var row = new Dictionary<string, string> { { "subject", "main" } };
            for (int i = 0; i < 26; i++) row["item" + i] = "v" + i;
            row["item4"] = "1";
            Game.Do("send " + Price + "Quotation SetBillTable " + Newtonsoft.Json.JsonConvert.SerializeObject(new[] { row }));
            Assert.True(Shown(Price + "Quotation") && !Shown(Price + "Deal"));
            Assert.Equal("男", Text(Price + "Quotation/item4"));
            Assert.Equal("v25", Text(Price + "Quotation/item25"));
            Game.Do("send " + Price + "Deal SetDealTable {\"_id\":\"9\",\"item1\":\"张三\",\"item2\":\"13800000000\"}");
            Assert.True(Shown(Price + "Deal") && !Shown(Price + "Quotation"));
            Assert.Equal("张三", Text(Price + "Deal/dealitem1"));
            Gaze(Price + "Deal/btn_queding");
            Assert.True(Shown(Price + "Deal/windowAfterConform") && !Shown(Price + "Deal/windwoBiaoGe"));
            Game.Do("wait 2");
            Assert.False(Shown(Price + "Deal"));
        }

        [Fact]
        public void HotPointShowsItsPanelAndLogsHowLongItWasOpen()
        {
            EnterVR();
            EnterCar();
            const string Panel = Seats + "CGtexture_incar";
            HotPointContex engine = Single<VRHotPointManager>.Instance.NameToContex["engine"];
            Gaze(Seats + "Main/HotPointCanvas/engine");
            Assert.Equal(engine.title, Text(Panel + "/CGtext"));
            Assert.Equal(engine.content, Text(Panel + "/Description"));
            Assert.True(Game.Find(Panel + "/textureImage").GetComponent<UnityEngine.UI.Image>().enabled);
            Assert.True(Game.RunUntil(() => Game.Find(Panel + "/Image_CG").transform.localScale.x == 1, 1));
            Assert.False(Shown(Seats + "Main/BtnOutCar"));
            Assert.True(Shown("Environment_Exhi/DarkBox/skyboxAn"));
            List<BackstageEvent> logs = Replies(InteractionType.BackstageBehaviorLog_VR);
            Game.Do("wait 1");
            Game.Do("exit " + Panel);
            Assert.True(Game.RunUntil(() => Game.Find(Panel + "/Image_CG").transform.localScale.x == 0, 1));
            Assert.True(Shown(Seats + "Main/BtnOutCar"));
            Assert.False(Shown("Environment_Exhi/DarkBox/skyboxAn"));
            Assert.True(Game.RunUntil(() => logs.Exists(e => e.IsSuccess && e.Info.Contains("\"ok\":\"1\""))));
        }

        [Fact]
        public void ComparisonPicturesOfTheOwnCarAndItsRivals()
        {
            EnterVR();
            const string Cg = "MainCanvas/CGCanvas/window_CG/";
            Game.Do("send MainCanvas/CGCanvas ShowCG engine");
            Assert.True(Shown(Cg + "OwnText"));
            Assert.Equal("发动机", Text(Cg + "name"));
            Assert.Equal("2.0T 涡轮增压，最大功率 165kW", Text(Cg + "OwnText"));
            Assert.Equal("竞品 A", Text(Cg + "OtherCarname"));
            Game.Do("enter " + Cg + "OtherCar_1");
            Assert.Equal("竞品 B", Text(Cg + "OtherCarname"));
            Assert.True(Shown(Cg + "OtherCar_1/active") && !Shown(Cg + "OtherCar_0/active"));
            Game.Do("enter " + Cg + "textureImage_own/btn_second");
            Assert.True(Shown(Cg + "textureImage_own/img_1"));
            Game.Do("enter " + Cg + "textureImage_own/btn_0");
            Assert.False(Shown(Cg + "textureImage_own/img_1"));
            Gaze(Cg + "btnClose");
            Assert.False(Shown("MainCanvas/CGCanvas/window_CG"));
        }

        [Fact]
        public void ConfigurationCompareSlidesAndTheHostFillsTheTable()
        {
            EnterVR();
            Transform detail = Game.Find("MainCanvas/ConfigurationCanvas/ListPanel/Detail").transform;
            float x = detail.localPosition.x, width = detail.GetComponent<RectTransform>().rect.width;
            Gaze("MainCanvas/ConfigurationCanvas/BtnOpen");
            Assert.True(Game.RunUntil(() => detail.localPosition.x == x + width, 3));
            Gaze("MainCanvas/ConfigurationCanvas/ListPanel/Detail/BtnClose");
            Assert.True(Game.RunUntil(() => detail.localPosition.x == x, 3));
            const string Compare = "MainCanvas/PriceCanvas/Compare";
            Game.Do("send " + Compare + " SetCompareTable {\"car0\":[{\"subject\":\"塔尔达 S1\"},{\"subject\":\"a\",\"item0\":\"165_1\",\"item1\":\"7.9\"}],"
                + "\"car1\":[{\"subject\":\"竞品 A\"},{\"subject\":\"a\",\"item0\":\"132\",\"item1\":\"8.6_1\"}]}");
            Assert.True(Shown(Compare) && !Shown("MainCanvas/PriceCanvas/Quotation"));
            Assert.Equal("塔尔达 S1", Text(Compare + "/Thiscarname"));
            Assert.Equal("竞品 A", Text(Compare + "/othercarname"));
            Assert.NotNull(Game.Find(Compare + "/Grid_Infos/car0"));
            Assert.NotNull(Game.Find(Compare + "/Grid_Infos/car1"));
        }

        [Fact]
        public void InCarMusicListTrackPauseAndPlay()
        {
            EnterVR();
            EnterCar();
            const string Music = "Car/InCar/Music/";
            Gaze(Music + "OpenMusicList");
            Assert.True(Shown(Music + "musicBtnGroup"));
            AudioSource audio = Game.Find("Environment_Exhi/Control/Music/MusicManager").GetComponent<AudioSource>();
            Gaze(Music + "musicBtnGroup/Music02_Btn");
            Assert.Equal("Music02", audio.clip.name);
            Assert.True(audio.isPlaying);
            Gaze(Music + "musicBtnGroup/Switch_Btn");
            Assert.False(audio.isPlaying);
            Gaze(Music + "musicBtnGroup/Switch_Btn");
            Assert.True(audio.isPlaying);
        }

        [Fact]
        public void CarKeyPlaysTheDriveMovieAndBackReturns()
        {
            EnterVR();
            EnterCar();
            const string Movie = "Car/InCar/videoSpheredrive";
            Gaze(Seats + "Main/start");
            UnityEngine.Video.VideoPlayer player = Game.Find(Movie + "/MovieBall").GetComponent<UnityEngine.Video.VideoPlayer>();
            Assert.True(Game.RunUntil(() => player.isPlaying, 5));
            Assert.True(System.IO.File.Exists(player.url));
            Assert.False(Shown("Car/InCar/InteriorBall"));
            Assert.Equal(Vector3.zero, Game.Find("Car/InCar/MenuCanvas").transform.localScale);
            Gaze(Movie + "/btnBack");
            Assert.False(Shown(Movie));
            Assert.True(Shown("Car/InCar/InteriorBall"));
            Assert.Equal(Vector3.one, Game.Find("Car/InCar/MenuCanvas").transform.localScale);
        }

        [Fact]
        public void RecenterAndHelp()
        {
            EnterVR();
            Transform head = Game.Find("Environment_Exhi/CardboardMain/Head").transform;
            Input.gyro.attitude = Quaternion.Euler(0, 40, 0);
            Game.Do("wait 0.1");
            Assert.NotEqual(0, head.localRotation.y, 3);
            Gaze("MainCanvas/RecenterCanvas/btn_recenter");
            Assert.Equal(0, head.localRotation.y, 3);
            Gaze("MainCanvas/RecenterCanvas/btnHelp");
            Assert.True(Shown("MainCanvas/RecenterCanvas/HelpWindow"));
        }
    }
}
