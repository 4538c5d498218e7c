/*
 * Plays the AR showroom end to end through Game. Each test enters AR and sends the host app's ids
 * so car01 is loaded, then clicks menu buttons, colour and hub options, hot spots on the car and
 * the seat views. It checks what is shown, the car's materials and sounds, the global state and
 * the behaviour logs sent to the server. Click fails the test unless the command's reply is empty
 * and then runs wait 0.5, so most steps see the game after that wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaldaTix.ConfigIT.client.VRShowRoom;
using Xunit;

namespace TaldaTix.Tests
{
    [Collection("game")]
    public class ARTests : IDisposable
    {
        const string Menu = "MainCanvas/MainMenu/";
        const string Modify = Menu + "btnModify/ModifyMenu/";
        const string Car = "car01Prefab/";
        const string Body = Car + "CarModels/Body/";

        public ARTests()
        {
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
        }

        static void Click(string path)
        {
            Assert.Equal("", Game.Do("click " + path));
            Game.Do("wait 0.5");
        }

        // Logs in, downloads AR, enters it (the AR scene with CarSelect is loaded), then the host app sends the ids.
        static void GetCar()
        {
            Game.EnterAR();
            // Before the ids arrive there is no car and the back-to-app button is disabled; both
            // change once SendCarIds is processed.
            Assert.False(Game.Find("Canvas_SDK/ButtonBacktoapp").GetComponent<Button>().enabled);
            Assert.Null(MyCarManager_AR.Instance().CurrentCar);
            Game.SendCarIds();
        }

        [Fact]
        public void HostIdsLoadTheXorBundleCarWithItsComponentsAndData()
        {
            GetCar();
            CarBase_AR car = MyCarManager_AR.Instance().CurrentCar;
            Assert.Equal("car01", car.CarId);
            Assert.Equal("13800000000", GlobalControl.tele);
            Assert.NotNull(car.GetComponent<ModelComponent>());
            Assert.NotNull(car.GetComponent<AnimatorComponent>());
            Assert.NotNull(car.GetComponent<ModifyDataComponent>());
            Assert.NotNull(car.GetComponent<ARInteractiveComponent>());
            Assert.Same(Game.Find(Body).transform, car.CarModel);
            Assert.Equal("油耗低，配置丰富。", Game.Find(Body + "CARItem/Billboard/2").GetComponent<Text>().text);
            Assert.True(Game.Find("Canvas_SDK/ButtonBacktoapp").GetComponent<Button>().enabled);
            // No AssetBundleManager object is left in the scene after the car has loaded.
            Assert.Null(Game.Find("AssetBundleManager"));
        }

        [Fact]
        public void IdsWithoutACarShowTheAlertAndLoadNothing()
        {
            GetCar();
            CarBase_AR car = MyCarManager_AR.Instance().CurrentCar;
            // An empty carid raises the resource-missing alert, while the loaded car and CAR_ID
            // stay as they were.
            Game.Do("send CarSelect SetID {\"carid\":\"\",\"appid\":\"taldatix\"}");
            Assert.True(Game.Shown("Canvas_SDK/WindowAlert"));
            Assert.Equal("资源找不到啦！", Game.Find("Canvas_SDK/WindowAlert/head").GetComponent<Text>().text);
            Game.Do("wait 2");
            Assert.Same(car, MyCarManager_AR.Instance().CurrentCar);
            Assert.Equal("car01", GlobalControl.CAR_ID);
            Game.Do("click Canvas_SDK/WindowAlert/btnNo");
            Assert.False(Game.Shown("Canvas_SDK/WindowAlert"));
            Game.Do("send CarSelect SetID {\"carid\":\"\",\"appid\":\"taldatix\"}");
            // After Yes on a second alert, the back-to-app click still goes through and leaves the
            // button disabled.
            Game.Do("click Canvas_SDK/WindowAlert/btnYes");
            Click("Canvas_SDK/ButtonBacktoapp");
            Assert.False(Game.Find("Canvas_SDK/ButtonBacktoapp").GetComponent<Button>().enabled);
        }

        [Fact]
        public void PaintOptionRepaintsTheBodyAndLogsTheColour()
        {
            GetCar();
            Material body = Game.Find(Car).GetComponent<AllResources>().carBody;
            // car01 starts red; picking white repaints the shared body material and marks white as
            // selected.
            Assert.Equal(Color.red, body.color);
            List<BackstageEvent> logs = Game.Replies(InteractionType.BackstageBehaviorLog_AR);
            Click(Menu + "btnModify");
            Click(Modify + "btnSecondColor");
            Assert.False(Game.Shown("MainCanvas/Color/SliderList/Mask/Grid/white/Select"));
            Click("MainCanvas/Color/SliderList/Mask/Grid/white");
            Assert.Equal(Color.white, body.color);
            Assert.True(Game.Shown("MainCanvas/Color/SliderList/Mask/Grid/white/Select"));
            // The log reply arrives later, so the test runs the game until exactly one reply is
            // in.
            Assert.True(Game.RunUntil(() => logs.Count == 1));
            Assert.True(logs[0].IsSuccess);
        }

        [Fact]
        public void HubOptionShowsItsWheelsAndLogsTheHub()
        {
            GetCar();
            List<BackstageEvent> logs = Game.Replies(InteractionType.BackstageBehaviorLog_AR);
            Click(Menu + "btnModify");
            Click(Modify + "btnSecondHub");
            Click("MainCanvas/Hub/SliderList/Mask/Grid/Hub1");
            // Choosing Hub1 shows that wheel set on the body and hides Hub0.
            Assert.True(Game.Shown(Body + "Hub1"));
            Assert.False(Game.Shown(Body + "Hub0"));
            Assert.True(Game.RunUntil(() => logs.Count == 1));
            Assert.True(logs[0].IsSuccess);
        }

        [Fact]
        public void ShareShowsThePanelsWithTheQrCodeFromTheServer()
        {
            GetCar();
            List<BackstageEvent> replies = Game.Replies(InteractionType.BaseOperation);
            Click(Menu + "btnShare");
            // The QR code comes from a separate server; the test waits for its reply, checks that
            // it holds a ticket field, then checks that both share panels are shown.
            Assert.True(Game.RunUntil(() => replies.Exists(e => e.Url.StartsWith("http://wxtest.carmaker.example/"))));
            BackstageEvent qr = replies.Find(e => e.Url.StartsWith("http://wxtest.carmaker.example/"));
            Assert.Contains("\"ticket\"", qr.Info);
            Assert.True(Game.Shown("Share/objShare"));
            Assert.True(Game.Shown("Share/objFace"));
        }

        [Fact]
        public void EvaluateShowsTheScoreAndPriceListsTheVersions()
        {
            GetCar();
            Click(Menu + "btnEvaluate");
            Assert.True(Game.Shown("MainCanvas/BillUI"));
            Assert.Equal("1280人参与", Game.Find("MainCanvas/BillUI/people").GetComponent<Text>().text);
            // 0.9 is compared to three decimals, and the score panel hides once Price is clicked.
            Assert.Equal(0.9f, Game.Find("MainCanvas/BillUI/ScrollView/Viewport/Content/mask").GetComponent<Image>().fillAmount, 3);
            Click(Menu + "btnPrice");
            Assert.False(Game.Shown("MainCanvas/BillUI"));
            Assert.Equal("2.0T 豪华版", Game.Find("MainCanvas/PriceList/Mask/Grid/1/Detail").GetComponent<Text>().text);
        }

        static void OpenDoor()
        {
            Click(Body + "CarShell/Door_FrontLeft/Ani_DoorFL");
            // The seat button is awaited with RunUntil, since it need not show within the wait
            // that Click runs.
            Assert.True(Game.RunUntil(() => Game.Shown(Body + "CARItem/CarCanvas/btn_intmain")));
        }

        [Fact]
        public void DoorOpensToOfferTheSeatAndClosesAgain()
        {
            GetCar();
            OpenDoor();
            // Opening plays the opendoor clip; a second click closes the door, hides the seat
            // button at once and, after wait 2, leaves closedoor as the clip.
            Assert.Same(SoundManager.instance.opendoor, SoundManager.instance.audioSource.clip);
            Click(Body + "CarShell/Door_FrontLeft/Ani_DoorFL");
            Assert.False(Game.Shown(Body + "CARItem/CarCanvas/btn_intmain"));
            Game.Do("wait 2");
            Assert.Same(SoundManager.instance.closedoor, SoundManager.instance.audioSource.clip);
        }

        [Fact]
        public void SkylightOpensAndClosesWithoutTheDoorSounds()
        {
            GetCar();
            ModelPoint skylight = Game.Find(Body + "CarShell/Skylight").GetComponent<ModelPoint>();
            Click(Body + "CarShell/Skylight");
            // The skylight toggles IsTrigger like a door but leaves the audio clip null.
            Assert.True(skylight.IsTrigger);
            Click(Body + "CarShell/Skylight");
            Game.Do("wait 2");
            Assert.False(skylight.IsTrigger);
            Assert.Null(SoundManager.instance.audioSource.clip);
        }

        [Fact]
        public void SeatWaitsWhileTheTrunkMoves()
        {
            GetCar();
            OpenDoor();
            // The trunk is clicked with Game.Do alone, without Click's wait, so the first seat
            // click comes while the trunk still moves and is ignored; the second, after another
            // wait 0.5, gets in.
            Assert.Equal("", Game.Do("click " + Body + "CarShell/Ani_Trunk"));
            Click(Body + "CARItem/CarCanvas/btn_intmain");
            Assert.False(GlobalControl.InCar);
            Click(Body + "CARItem/CarCanvas/btn_intmain");
            Assert.True(GlobalControl.InCar);
        }

        [Fact]
        public void LampHotSpotSwitchesTheLights()
        {
            GetCar();
            Material front = AllResources.Instance.frontMat;
            Click(Body + "CarShell/Shell_LightFL");
            Assert.True(Game.Shown(Body + "CarLights"));
            // Each click on the front-left lamp toggles the CarLights object and sets the shared
            // front material's emission to white, then back to black.
            Assert.Equal(Color.white, front.GetColor("_EmissionColor"));
            Click(Body + "CarShell/Shell_LightFL");
            Assert.False(Game.Shown(Body + "CarLights"));
            Assert.Equal(Color.black, front.GetColor("_EmissionColor"));
        }

        [Fact]
        public void FrontSeatShowsTheInteriorAndItsHotPoints()
        {
            GetCar();
            OpenDoor();
            Click(Body + "CARItem/CarCanvas/btn_intmain");
            Assert.True(GlobalControl.InCar);
            Assert.True(Game.Shown(Car + "InCarBall/InCarCanvas/HotPoint/Main/engine"));
            // The interior sphere shows car01_main, the front-seat texture, and outcar hides the
            // sphere again.
            Assert.Equal("car01_main", Game.Find(Car + "InCarBall").GetComponent<Renderer>().material.mainTexture.name);
            Click(Car + "InCarBall/Canvas/outcar");
            Assert.False(GlobalControl.InCar);
            Assert.False(Game.Shown(Car + "InCarBall"));
        }

        [Fact]
        public void SideButtonSwitchesToThePassengerSeat()
        {
            GetCar();
            OpenDoor();
            Click(Body + "CARItem/CarCanvas/btn_intmain");
            Click(Car + "InCarBall/Canvas/second");
            // The second button swaps the sphere to car01_second and shows only the passenger hot
            // points and exit button.
            Assert.Equal("car01_second", Game.Find(Car + "InCarBall").GetComponent<Renderer>().material.mainTexture.name);
            Assert.True(Game.Shown(Car + "InCarBall/InCarCanvas/HotPoint/Second"));
            Assert.False(Game.Shown(Car + "InCarBall/InCarCanvas/HotPoint/Main"));
            Assert.True(Game.Shown(Car + "InCarBall/InCarCanvas/btn_outsecond"));
            Assert.False(Game.Shown(Car + "InCarBall/InCarCanvas/btn_outmain"));
        }

        [Fact]
        public void HotPointShowsItsTextAndLogsTheViewTime()
        {
            GetCar();
            OpenDoor();
            Click(Body + "CARItem/CarCanvas/btn_intmain");
            List<BackstageEvent> logs = Game.Replies(InteractionType.BackstageBehaviorLog_AR);
            Click(Car + "InCarBall/InCarCanvas/HotPoint/Main/engine");
            // The hot point text keeps its non-breaking spaces; closing it after wait 2 sends one
            // behaviour log carrying the view time.
            Assert.Equal("2.0T\u00A0涡轮增压发动机，最大功率\u00A0165kW。", Game.Find("imgCanvas(Clone)/textHotpoint/Content").GetComponent<Text>().text);
            Game.Do("wait 2");
            Click("imgCanvas(Clone)/closeText");
            Assert.True(Game.RunUntil(() => logs.Count == 1));
            Assert.True(logs[0].IsSuccess);
        }

        [Fact]
        public void HotPointHalfwayBehindTheCarStaysHalfSizeAsTheCarTurns()
        {
            GetCar();
            // The car stands at the origin, the camera 5 m in front, the point 112.5 degrees round from it: half size.
            Game.Find("ARCamera").transform.position = new Vector3(0, 0, 5);
            Transform point = Game.Find(Car + "InCarBall/InCarCanvas/HotPoint/Main/engine").transform;
            // Rotating (0, 0, 5) by 112.5 degrees about y gives about (4.62, 0, -1.91), the same 5
            // m from the car as the camera but 112.5 degrees away from it.
            point.position = Quaternion.Euler(0, 112.5f, 0) * new Vector3(0, 0, 5);
            ARInteractiveComponent turn = MyCarManager_AR.Instance().CurrentCar.GetComponent<ARInteractiveComponent>();
            // Turned there and back, as a one-finger swipe (CarTrans) turns it.
            turn.Rotate(10);
            turn.Rotate(-10);
            // The turn there and back ends at the starting angle, so the size set while turning
            // must be 0.5 at that angle, to three decimals.
            Assert.Equal(0.5f, point.localScale.x, 3);
        }

        [Fact]
        public void AnotherCarFromTheListReplacesTheCar()
        {
            GetCar();
            Click(Menu + "btnModify");
            Click(Modify + "btnSecondColor");
            Click("MainCanvas/Color/SliderList/Mask/Grid/white");
            // The new car's roof takes the first colour, and no price of the old car stays in the list.
            Click(Menu + "btnSelectCar");
            // The car list labels car02 with its model name and marks car01, the car in use, as
            // selected.
            Assert.Equal("塔尔达 S3", Game.Find("MainCanvas/CarList/Mask/Grid/car02/Text").GetComponent<Text>().text);
            Assert.True(Game.Shown("MainCanvas/CarList/Mask/Grid/car01/Select"));
            CarBase_AR first = MyCarManager_AR.Instance().CurrentCar;
            Click("MainCanvas/CarList/Mask/Grid/car02");
            // The swap is awaited with a second argument of 20 and until MainMenu.canClick is true
            // again.
            Assert.True(Game.RunUntil(() => MyCarManager_AR.Instance().CurrentCar.CarId == "car02" && MainMenu.canClick, 20));
            Assert.Null(Game.Find("car01Prefab"));
            Assert.NotNull(Game.Find("car02Prefab/CarModels/Body"));
            // The old car01Prefab is gone and the old car's ModelComponent has been removed.
            Assert.Null(first.GetComponent<ModelComponent>());
            Assert.Equal(0, Game.Find("MainCanvas/PriceList/Mask/Grid").transform.childCount);
            Assert.Equal(Color.red, Game.Find("car02Prefab").GetComponent<AllResources>().cartop.color);
        }

        [Fact]
        public void RecoverFoldsTheMenuAndUnfoldsItAgain()
        {
            GetCar();
            Click(Menu + "btnModify");
            Click("MainCanvas/btnRecover");
            // Recover clears the selected first-level button and hides Addcar; a second click
            // shows Addcar again.
            Assert.Null(ENV_AR.Instance().CurrentFirstButton);
            Assert.False(Game.Shown("MainCanvas/Addcar"));
            Click("MainCanvas/btnRecover");
            Assert.True(Game.Shown("MainCanvas/Addcar"));
        }

        [Fact]
        public void BackToAppLocksTheButton()
        {
            GetCar();
            Click("Canvas_SDK/ButtonBacktoapp");
            Assert.False(Game.Find("Canvas_SDK/ButtonBacktoapp").GetComponent<Button>().enabled);
            // Back to app disables the button and leaves it turned 90 degrees about x.
            Assert.Equal(90f, Game.Find("Canvas_SDK/ButtonBacktoapp").transform.localEulerAngles.x, 3);
        }
    }
}
