/*
 * Enters the VR showroom on the headset through Game.EnterVR and drives it the way a user would,
 * mostly by gaze dwell. Some steps use "send" commands carrying the host app's messages, and
 * others call the voice recogniser directly. The car's look is read from the texture names on its
 * renderer layers. Panels are read by activeInHierarchy, or by a transform's scale or position
 * where they hide by scaling or sliding. Server logs are caught through Game.Replies listeners
 * added before the action. The constructor forces a local network; Dispose resets it and the gyro
 * attitude.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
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
        /// <summary>
        /// The in-car menu root; its Main, Back and Second children are the menus of each seat.
        /// </summary>
        const string Seats = "Car/InCar/MenuCanvas/";

        public VRTests()
        {
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
            // RecenterAndHelp turns the simulated gyro, so it is reset to identity for the tests
            // that follow.
            Input.gyro.attitude = Quaternion.identity;
        }

        // Gets in by the menu and waits for the fade to end.
        static void EnterCar()
        {
            Game.Gaze(Menu + "btnEnterCar");
            // Waits for both InCar and the end of the fade before in-car items are gazed at.
            Assert.True(Game.RunUntil(() => GlobalControl.InCar && !Game.Shown("Environment_Exhi/DarkBox/InOutCarSkyBox")));
        }

        static string Paint(string layer = "CarTexColor")
        {
            Texture tex = Game.Find("Car/OutCar/CarTexBase/" + layer).GetComponent<Renderer>().material.mainTexture;
            // Texture names carry car, colour and frame, e.g. car01_silver_01; null when the layer
            // has no texture.
            return tex == null ? null : tex.name;
        }

        // The frames the car turns by, frame to frame, over the given seconds.
        static HashSet<int> Turns(float seconds)
        {
            var turns = new HashSet<int>();
            CarRotateComponent rotate = Game.Car.GetComponent<CarRotateComponent>();
            int frames = Game.Find("Car/OutCar/CarTexBase/CarTexColor").GetComponent<CarTexture>().carTexs.Length;
            int last = rotate.texOrder;
            // Steps frames directly and samples texOrder after each, rather than waiting on a
            // condition.
            for (float t = 0; t < seconds; t += Engine.FrameStep)
            {
                Engine.Frame();
                // Wraps the frame change into -1 up to frames-2. With 36 frames, 35 to 0 gives
                // (0-35+36+1)%36-1 = 1, and 0 to 35 gives (35+37)%36-1 = -1.
                if (rotate.texOrder != last) turns.Add((rotate.texOrder - last + frames + 1) % frames - 1);
                last = rotate.texOrder;
            }
            return turns;
        }

        [Fact]
        public void EnterShowsTheCarAndReportsTheScene()
        {
            Game.EnterVR(pico: true);
            Assert.IsType<VRScene>(MySceneManager.Instance().currentScene);
            Assert.Same(ENV_VR.Instance(), ENVManager.Instance().CurrentManager);
            Assert.Equal(GlobalControl.CAR_ID, Game.Car.CarId);
            Assert.Equal("car01_silver_01", Paint());
            List<BackstageEvent> beats = Game.Replies(InteractionType.BaseOperation);
            // Over 10.5 seconds at least one heartbeat reply with ok 1 comes back.
            Game.Do("wait 10.5");
            Assert.Contains(beats, e => e.Url.EndsWith(GlobalControl.heartbeatsURL) && e.Info.Contains("\"ok\":\"1\""));

            // The scene's location callback, once, with the city of the reply.
            MethodInfo located = typeof(SceneBase).GetMethod("LocationCallback", BindingFlags.NonPublic | BindingFlags.Instance);
            // LocationCallback is private to SceneBase, so it is invoked by reflection on the
            // current scene with the reply, and each call is counted.
            int calls = 0;
            NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().GetLogCityProvince(
                jto => { calls++; located.Invoke(MySceneManager.Instance().currentScene, new object[] { jto }); }, 0);
            Assert.True(Game.RunUntil(() => calls > 0));
            Game.Do("wait 0.5");
            // Half a second later the callback has still run once.
            Assert.Equal(1, calls);
            Assert.Equal("北京市", GlobalControl.city);
        }

        [Fact]
        public void HomeGoesBackToTheStartAndVrOpensAgain()
        {
            Game.EnterVR(pico: true);
            Game.Gaze(Menu + "btnHome");
            // Home returns to the headset start screen, where VR already shows Yes, and the car
            // object is gone.
            Assert.True(Game.RunUntil(() => Game.Shown(Grid + "VR/Yes")));
            Assert.IsType<MainScene_PICO>(MySceneManager.Instance().currentScene);
            Assert.Null(Game.Car);
            Assert.Null(Game.Find("Car"));
            Game.Gaze(Grid + "VR/Yes");
            Assert.True(Game.RunUntil(() => Game.Car != null && Game.Shown("Environment_Exhi/CardboardMain"), 20));
            // Re-entering starts on the first colour again, and painting works on the new car.
            Assert.Equal("car01_silver_01", Paint());
            Game.Gaze(Menu + "btnColor");
            Game.Gaze("MainCanvas/ModifyCanvas/ModifyColor/red");
            Assert.StartsWith("car01_red_", Paint());
        }

        [Fact]
        public void ColourPaintsTheCarAndIsLogged()
        {
            Game.EnterVR(pico: true);
            List<BackstageEvent> logs = Game.Replies(InteractionType.BackstageBehaviorLog_VR);
            Game.Gaze(Menu + "btnColor");
            // The colour panel opens by scaling to 1 within one second of game time.
            Assert.True(Game.RunUntil(() => Game.Find("MainCanvas/ModifyCanvas/ModifyColor").transform.localScale.x == 1, 1));
            Game.Gaze("MainCanvas/ModifyCanvas/ModifyColor/red");
            Assert.StartsWith("car01_red_", Paint());
            Assert.True(Game.Shown("MainCanvas/ModifyCanvas/ModifyColor/red/Checkmark"));
            Assert.False(Game.Shown("MainCanvas/ModifyCanvas/ModifyColor/silver/Checkmark"));
            // The listener was added before the colour choice, so any successful reply here
            // answers a log sent after it.
            Assert.True(Game.RunUntil(() => logs.Exists(e => e.IsSuccess && e.Info.Contains("\"ok\":\"1\""))));
        }

        [Fact]
        public void EnterChangeSeatAndLeaveTheCar()
        {
            Game.EnterVR(pico: true);
            EnterCar();
            // Inside, the main seat menu shows while the outside car and the Home button are
            // hidden.
            Assert.True(Game.Shown(Seats + "Main") && !Game.Shown("Car/OutCar") && !Game.Shown(Menu + "btnHome"));
            // The interior sphere's texture follows the seat: car01_main here, car01_back after
            // switching.
            Assert.Equal("car01_main", Game.Find("Car/InCar/InteriorBall").GetComponent<Renderer>().material.mainTexture.name);
            Game.Gaze(Seats + "Main/BtnSeatParent/back");
            Assert.True(Game.RunUntil(() => Game.Shown(Seats + "Back") && !Game.Shown(Seats + "Main")));
            Assert.Equal("back", Game.Car.GetComponent<CarInOutChangeSeatComponent>().CurrentSeat);
            Assert.Equal("car01_back", Game.Find("Car/InCar/InteriorBall").GetComponent<Renderer>().material.mainTexture.name);
            Game.Gaze(Seats + "Back/BtnSeatParent/second");
            Assert.True(Game.RunUntil(() => Game.Shown(Seats + "Second") && !Game.Shown(Seats + "Back")));
            Game.Gaze(Seats + "Second/BtnSeatParent/main");
            // BtnOutCar sits in the main seat's menu, so the test returns to main before leaving
            // the car.
            Assert.True(Game.RunUntil(() => Game.Shown(Seats + "Main/BtnOutCar")));
            Game.Gaze(Seats + "Main/BtnOutCar");
            Assert.True(Game.RunUntil(() => !GlobalControl.InCar && Game.Shown("Car/OutCar") && Game.Shown(Menu + "btnHome")));
            Assert.False(Game.Shown("Car/InCar"));
        }

        [Fact]
        public void TheCarTurnsByItselfByGazeAndToOpenTheTrunk()
        {
            Game.EnterVR(pico: true);
            // Left alone, the car steps one frame forward at a time. Gazing at the left arrow
            // reverses it to -1, and leaving the arrow restores +1.
            Assert.Equal(new HashSet<int> { 1 }, Turns(1));
            Game.Do("enter MainCanvas/RotateCanvas/left");
            Assert.Equal(new HashSet<int> { -1 }, Turns(0.5f));
            Game.Do("exit MainCanvas/RotateCanvas/left");
            Assert.Equal(new HashSet<int> { 1 }, Turns(1));
            // The trunk button turns the car to frame 2 and stops it, and gazing at it again lets
            // the car turn once more.
            Game.Gaze("MainCanvas/RotateCanvas/btnTrunk");
            Game.Do("wait 0.5");
            Assert.Equal(2, Game.Car.GetComponent<CarRotateComponent>().texOrder);
            Assert.Empty(Turns(1));
            Game.Gaze("MainCanvas/RotateCanvas/btnTrunk");
            Assert.NotEmpty(Turns(1));
        }

        [Fact]
        public void HubAndWindowShowTheirLayers()
        {
            Game.EnterVR(pico: true);
            const string Modify = "MainCanvas/ModifyCanvas/";
            // The left hub panel opens the right-hand list. Choosing white shows the hub layer,
            // hides that option on the right and marks it on the left.
            Game.Gaze(Modify + "ModifyHub_l/hub_bg");
            Assert.True(Game.Shown(Modify + "ModifyHub_r/white"));
            Game.Gaze(Modify + "ModifyHub_r/white");
            Assert.True(Game.Shown("Car/OutCar/CarTexBase/CarTexModify/Hub"));
            Assert.StartsWith("car01_white_", Paint("CarTexModify/Hub"));
            Assert.False(Game.Shown(Modify + "ModifyHub_r/white"));
            Assert.True(Game.Find(Modify + "ModifyHub_l/white/Mark").activeSelf);
            Game.Gaze(Modify + "ModifyWindow/window_bg");
            // Window tint works the same way, and transparent hides the window layer instead of
            // painting it.
            Game.Gaze(Modify + "ModifyWindow/black");
            Assert.StartsWith("car01_black_", Paint("CarTexModify/Window"));
            Game.Gaze(Modify + "ModifyWindow/window_bg");
            Game.Gaze(Modify + "ModifyWindow/transparent");
            Assert.False(Game.Shown("Car/OutCar/CarTexBase/CarTexModify/Window"));
        }

        [Fact]
        public void VoiceCommandsReachTheirButtons()
        {
            Game.EnterVR(pico: true);
            // Commands go straight to VoiceMethod as a name and an action, without the microphone.
            VoiceRec voice = VoiceRec.Instance();
            const string Modify = "MainCanvas/ModifyCanvas/";
            voice.VoiceMethod("CarPaint", "open");
            Assert.True(Game.RunUntil(() => Game.Find(Modify + "ModifyColor").transform.localScale.x == 1, 1));
            voice.VoiceMethod("CarPaint", "close");
            Assert.True(Game.RunUntil(() => Game.Find(Modify + "ModifyColor").transform.localScale.x == 0, 1));
            Transform price = ENV_VR.Instance().PriceCanvas;
            voice.VoiceMethod("OtherStyles", "open");
            // The price panel is reached through ENV_VR's PriceCanvas and, like the colour panel,
            // opens and closes by scale.
            Assert.True(Game.RunUntil(() => price.localScale.x == 1, 1));
            voice.VoiceMethod("OtherStyles", "close");
            Assert.True(Game.RunUntil(() => price.localScale.x == 0, 1));
            Game.Gaze(Modify + "ModifyHub_l/hub_bg");
            // With the hub list open, "B wheel" picks white just as gazing at it does.
            voice.VoiceMethod("B", "wheel");
            Assert.StartsWith("car01_white_", Paint("CarTexModify/Hub"));
            voice.VoiceMethod("ChangeWheel", "open");
            Assert.True(Game.Shown(Modify + "ModifyHub_r/null"));
            voice.VoiceMethod("PrivacyWindow", "open");
            Assert.StartsWith("car01_black_", Paint("CarTexModify/Window"));
            voice.VoiceMethod("PrivacyWindow", "close");
            Assert.False(Game.Shown("Car/OutCar/CarTexBase/CarTexModify/Window"));
            const string List = "GameCanvas/mask/";
            voice.VoiceMethod("ParameterList", "open");
            // The parameter list slides to y 300 when opened and back to 0 when closed, swapping
            // its down and up buttons.
            Assert.True(Game.RunUntil(() => Game.Find(List + "cg_shuoMing").transform.localPosition.y == 300, 1));
            Assert.True(Game.Shown(List + "text/Button/Button_down") && !Game.Shown(List + "text/Button/Button_up"));
            voice.VoiceMethod("ParameterList", "close");
            Assert.True(Game.RunUntil(() => Game.Find(List + "cg_shuoMing").transform.localPosition.y == 0, 1));
            Assert.True(!Game.Shown(List + "text/Button/Button_down") && Game.Shown(List + "text/Button/Button_up"));
            GameObject intro = Game.Find("VideoObjects");
            voice.VoiceMethod("PlayIntroduceCar", "open");
            Assert.True(intro.activeInHierarchy);
            voice.VoiceMethod("PlayIntroduceCar", "close");
            Assert.False(intro.activeSelf);
            EnterCar();
            voice.VoiceMethod("Music", "change");
            Assert.True(Game.Shown("Car/InCar/Music/musicBtnGroup"));
            UnityEngine.Video.VideoPlayer player = Game.Find("Car/InCar/videoSpheredrive/MovieBall").GetComponent<UnityEngine.Video.VideoPlayer>();
            // Engine open plays the drive movie each time. It is closed once by Engine close and
            // once by PlayTestDrive close, and each close hides the movie sphere and brings the
            // in-car menu back to full scale.
            foreach (string close in new[] { "Engine", "PlayTestDrive" })
            {
                voice.VoiceMethod("Engine", "open");
                Assert.True(Game.RunUntil(() => player.isPlaying, 5));
                voice.VoiceMethod(close, "close");
                Assert.False(player.isPlaying || Game.Shown("Car/InCar/videoSpheredrive"));
                Assert.Equal(Vector3.one, Game.Find("Car/InCar/MenuCanvas").transform.localScale);
            }
            // Spoken commands arrive during a frame (MicrophoneInput's Update), so the showroom is torn down before home loads.
            System.Collections.IEnumerator Home() { yield return null; voice.VoiceMethod("MainScene", "open"); }
            // The coroutine yields once, so the MainScene command runs during the next frame's
            // coroutine step rather than between frames.
            Tool.Instance().StartCustomCoroutine(Home());
            Assert.True(Game.RunUntil(() => Game.Shown(Grid + "VR/Yes")));
        }

        [Fact]
        public void PriceWindowShowsWhatTheHostSends()
        {
            Game.EnterVR(pico: true);
            const string Price = "MainCanvas/PriceCanvas/";
            Game.Gaze(Menu + "btnPrice");
            Assert.True(Game.RunUntil(() => Game.Find("MainCanvas/PriceCanvas").transform.localScale.x == 1
                && Game.Find("MainCanvas/MainMenuCanvas").transform.localScale.x == 0, 1));
            var row = new Dictionary<string, string> { { "subject", "main" } };
            // Twenty-six cells, item0 to item25; item4 set to 1 is shown as a label rather than
            // the raw value.
            for (int i = 0; i < 26; i++) row["item" + i] = "v" + i;
            row["item4"] = "1";
            // The row goes as a one-element JSON array to the Quotation object's SetBillTable,
            // which opens Quotation and hides Deal.
            Game.Do("send " + Price + "Quotation SetBillTable " + Newtonsoft.Json.JsonConvert.SerializeObject(new[] { row }));
            Assert.True(Game.Shown(Price + "Quotation") && !Game.Shown(Price + "Deal"));
            Assert.Equal("男", Game.Text(Price + "Quotation/item4"));
            Assert.Equal("v25", Game.Text(Price + "Quotation/item25"));
            // Confirmed, then another quotation comes without a gender: its table shows, filled to the end.
            Game.Gaze(Price + "Quotation/btn_yes");
            Game.Do("wait 2.1");
            row.Remove("item4");
            row["item25"] = "w25";
            Game.Do("send " + Price + "Quotation SetBillTable " + Newtonsoft.Json.JsonConvert.SerializeObject(new[] { row }));
            Assert.True(Game.Shown(Price + "Quotation/windwoBiaoGe"));
            // Without item4 its cell is empty.
            Assert.Equal("", Game.Text(Price + "Quotation/item4"));
            Assert.Equal("w25", Game.Text(Price + "Quotation/item25"));
            // A deal message switches the panel from Quotation to Deal. Confirming shows the
            // after-confirm view, and two seconds later Deal hides.
            Game.Do("send " + Price + "Deal SetDealTable {\"_id\":\"9\",\"item1\":\"张三\",\"item2\":\"13800000000\"}");
            Assert.True(Game.Shown(Price + "Deal") && !Game.Shown(Price + "Quotation"));
            Assert.Equal("张三", Game.Text(Price + "Deal/dealitem1"));
            Game.Gaze(Price + "Deal/btn_queding");
            Assert.True(Game.Shown(Price + "Deal/windowAfterConform") && !Game.Shown(Price + "Deal/windwoBiaoGe"));
            Game.Do("wait 2");
            Assert.False(Game.Shown(Price + "Deal"));
        }

        [Fact]
        public void HotPointShowsItsPanelAndLogsHowLongItWasOpen()
        {
            Game.EnterVR(pico: true);
            EnterCar();
            const string Panel = Seats + "CGtexture_incar";
            // The expected title and content come from the hot point manager's engine context, so
            // the check follows whatever data it loaded.
            HotPointContext engine = Single<VRHotPointManager>.Instance.NameToContext["engine"];
            Game.Gaze(Seats + "Main/HotPointCanvas/engine");
            Assert.Equal(engine.title, Game.Text(Panel + "/CGtext"));
            Assert.Equal(engine.content, Game.Text(Panel + "/Description"));
            Assert.True(Game.Find(Panel + "/textureImage").GetComponent<UnityEngine.UI.Image>().enabled);
            // The opened panel scales its picture up, hides the leave-car button and shows the
            // dark skybox; closing reverses all three.
            Assert.True(Game.RunUntil(() => Game.Find(Panel + "/Image_CG").transform.localScale.x == 1, 1));
            Assert.False(Game.Shown(Seats + "Main/BtnOutCar"));
            Assert.True(Game.Shown("Environment_Exhi/DarkBox/skyboxAn"));
            // Listening starts once the panel is open, and the panel stays open a second before
            // the gaze leaves, so the log answered here is the one sent on close.
            List<BackstageEvent> logs = Game.Replies(InteractionType.BackstageBehaviorLog_VR);
            Game.Do("wait 1");
            Game.Do("exit " + Panel);
            Assert.True(Game.RunUntil(() => Game.Find(Panel + "/Image_CG").transform.localScale.x == 0, 1));
            Assert.True(Game.Shown(Seats + "Main/BtnOutCar"));
            Assert.False(Game.Shown("Environment_Exhi/DarkBox/skyboxAn"));
            Assert.True(Game.RunUntil(() => logs.Exists(e => e.IsSuccess && e.Info.Contains("\"ok\":\"1\""))));
        }

        [Fact]
        public void ComparisonPicturesOfTheOwnCarAndItsRivals()
        {
            Game.EnterVR(pico: true);
            const string Cg = "MainCanvas/CGCanvas/window_CG/";
            // ShowCG with a hot point name fills the comparison window with the own car's text and
            // the first rival. Entering OtherCar_1 switches the rival's name, picture and active
            // mark.
            Game.Do("send MainCanvas/CGCanvas ShowCG engine");
            Assert.True(Game.Shown(Cg + "OwnText"));
            Assert.Equal("发动机", Game.Text(Cg + "name"));
            Assert.Equal("2.0T 涡轮增压，最大功率 165kW", Game.Text(Cg + "OwnText"));
            Assert.Equal("竞品 A", Game.Text(Cg + "OtherCarname"));
            Game.Do("enter " + Cg + "OtherCar_1");
            Assert.Equal("竞品 B", Game.Text(Cg + "OtherCarname"));
            Assert.Equal("engine_1", Game.Find(Cg + "textureImage_other").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.True(Game.Shown(Cg + "OtherCar_1/active") && !Game.Shown(Cg + "OtherCar_0/active"));
            // btn_second shows the own car's second picture, and btn_0 hides it again.
            Game.Do("enter " + Cg + "textureImage_own/btn_second");
            Assert.True(Game.Shown(Cg + "textureImage_own/img_1"));
            Game.Do("enter " + Cg + "textureImage_own/btn_0");
            Assert.False(Game.Shown(Cg + "textureImage_own/img_1"));
            Game.Gaze(Cg + "btnClose");
            Assert.False(Game.Shown("MainCanvas/CGCanvas/window_CG"));
        }

        [Fact]
        public void ConfigurationCompareSlidesAndTheHostFillsTheTable()
        {
            Game.EnterVR(pico: true);
            Transform detail = Game.Find("MainCanvas/ConfigurationCanvas/ListPanel/Detail").transform;
            // Opening slides Detail right by its own width, from x to x + width.
            float x = detail.localPosition.x, width = detail.GetComponent<RectTransform>().rect.width;
            Game.Gaze("MainCanvas/ConfigurationCanvas/BtnOpen");
            Assert.True(Game.RunUntil(() => detail.localPosition.x == x + width, 3));
            // A second gaze on BtnOpen leaves it open; BtnClose slides it back to x.
            Game.Gaze("MainCanvas/ConfigurationCanvas/BtnOpen");
            Game.Do("wait 1");
            Assert.Equal(x + width, detail.localPosition.x);
            Game.Gaze("MainCanvas/ConfigurationCanvas/ListPanel/Detail/BtnClose");
            Assert.True(Game.RunUntil(() => detail.localPosition.x == x, 3));
            const string Compare = "MainCanvas/PriceCanvas/Compare";
            // Two cars, car0 and car1, each a list whose first row names the car. The table shows
            // in the price canvas in place of Quotation, with one info grid per car.
            Game.Do("send " + Compare + " SetCompareTable {\"car0\":[{\"subject\":\"塔尔达 S1\"},{\"subject\":\"a\",\"item0\":\"165_1\",\"item1\":\"7.9\"}],"
                + "\"car1\":[{\"subject\":\"竞品 A\"},{\"subject\":\"a\",\"item0\":\"132\",\"item1\":\"8.6_1\"}]}");
            Assert.True(Game.Shown(Compare) && !Game.Shown("MainCanvas/PriceCanvas/Quotation"));
            Assert.Equal("塔尔达 S1", Game.Text(Compare + "/Thiscarname"));
            Assert.Equal("竞品 A", Game.Text(Compare + "/othercarname"));
            Assert.NotNull(Game.Find(Compare + "/Grid_Infos/car0"));
            Assert.NotNull(Game.Find(Compare + "/Grid_Infos/car1"));
        }

        [Fact]
        public void InCarMusicListTrackPauseAndPlay()
        {
            Game.EnterVR(pico: true);
            EnterCar();
            const string Music = "Car/InCar/Music/";
            Game.Gaze(Music + "OpenMusicList");
            Assert.True(Game.Shown(Music + "musicBtnGroup"));
            // Music plays through an AudioSource in the environment rather than on the car.
            AudioSource audio = Game.Find("Environment_Exhi/Control/Music/MusicManager").GetComponent<AudioSource>();
            Game.Gaze(Music + "musicBtnGroup/Music02_Btn");
            Assert.Equal("Music02", audio.clip.name);
            Assert.True(audio.isPlaying);
            // Switch_Btn toggles: the first gaze pauses, the second resumes.
            Game.Gaze(Music + "musicBtnGroup/Switch_Btn");
            Assert.False(audio.isPlaying);
            Game.Gaze(Music + "musicBtnGroup/Switch_Btn");
            Assert.True(audio.isPlaying);
        }

        [Fact]
        public void CarKeyPlaysTheDriveMovieAndBackReturns()
        {
            Game.EnterVR(pico: true);
            EnterCar();
            const string Movie = "Car/InCar/videoSpheredrive";
            // The start button plays the drive movie from a file on disk, hides the interior
            // sphere and scales the menu to zero; btnBack reverses all three.
            Game.Gaze(Seats + "Main/start");
            UnityEngine.Video.VideoPlayer player = Game.Find(Movie + "/MovieBall").GetComponent<UnityEngine.Video.VideoPlayer>();
            Assert.True(Game.RunUntil(() => player.isPlaying, 5));
            Assert.True(System.IO.File.Exists(player.url));
            Assert.False(Game.Shown("Car/InCar/InteriorBall"));
            Assert.Equal(Vector3.zero, Game.Find("Car/InCar/MenuCanvas").transform.localScale);
            Game.Gaze(Movie + "/btnBack");
            Assert.False(Game.Shown(Movie));
            Assert.True(Game.Shown("Car/InCar/InteriorBall"));
            Assert.Equal(Vector3.one, Game.Find("Car/InCar/MenuCanvas").transform.localScale);
        }

        [Fact]
        public void RecenterAndHelp()
        {
            Game.EnterVR(pico: true);
            Transform head = Game.Find("Environment_Exhi/CardboardMain/Head").transform;
            // Turning the gyro 40 degrees about y moves the head. Recentering brings the y
            // component of the head's rotation back to 0, to three decimal places.
            Input.gyro.attitude = Quaternion.Euler(0, 40, 0);
            Game.Do("wait 0.1");
            Assert.NotEqual(0, head.localRotation.y, 3);
            Game.Gaze("MainCanvas/RecenterCanvas/btn_recenter");
            Assert.Equal(0, head.localRotation.y, 3);
            Game.Gaze("MainCanvas/RecenterCanvas/btnHelp");
            Assert.True(Game.Shown("MainCanvas/RecenterCanvas/HelpWindow"));
        }
    }
}
