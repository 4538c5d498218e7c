/*
 * Drives the AR enquiry and dealer forms through Game. Each test enters AR with a car, opens a
 * form from the main menu, fills its dropdowns after Game.Loaded gives each its list, types into
 * its fields, and checks the hint, the server request and the global choices that result. The
 * constructor makes the network reachable and Dispose clears that setting again, while
 * Collection("game") keeps these tests from running alongside the others in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaldaTix.ConfigIT.client.VRShowRoom;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TaldaTix.Tests
{
    [Collection("game")]
    public class ARFormTests : IDisposable
    {
        const string Menu = "MainCanvas/MainMenu/";
        const string Enquiry = "MainCanvas/BookDrivePanel/";
        const string Dealer = "MainCanvas/AgencyPanel/";
        const string Hint = "MainCanvas/Hint";
        const string Alert = "Canvas_SDK/WindowAlert";

        public ARFormTests()
        {
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
        }

        // Logs in, downloads AR, enters it, then the host app sends the ids and the car is set up.
        static void GetCar()
        {
            Game.EnterAR();
            Game.SendCarIds();
        }

        // Chooses 北京, 北京市 and the dealer of the given option on a form, each list loaded from the server.
        static void ChooseDealer(string form, int dealer)
        {
            // Index 0 of each list is its prompt, so option 1 is the first real entry: 北京, then
            // 北京市, then the first dealer when dealer is 1.
            Game.Loaded(form + "provinceDropdown", "请选择省", "北京", "河北");
            Game.Choose(form + "provinceDropdown", 1);
            Game.Loaded(form + "cityDropdown", "请选择市", "北京市");
            Game.Choose(form + "cityDropdown", 1);
            Game.Loaded(form + "dealerDropdown", "请选择经销商", "北京东城塔尔达4S店", "北京海淀塔尔达4S店");
            Game.Choose(form + "dealerDropdown", dealer);
        }

        // Clicks a form's confirm and reads the hint that shows.
        static string Confirm(string form)
        {
            Game.Do("click " + form + "confirmButton");
            Assert.True(Game.Shown(Hint));
            return Game.Text(Hint + "/content");
        }

        // Confirming before each choice of a form shows that choice's hint; then 北京, 北京市 and dealer option 2 are chosen.
        static void AsksForEachChoice(string form)
        {
            // The first confirm comes before any choice, so it gives the province hint; each later
            // confirm comes after the next list is loaded but before anything is chosen from it.
            Assert.Equal(Game.Doc("InputProvince"), Confirm(form));
            Game.Loaded(form + "provinceDropdown", "请选择省", "北京", "河北");
            Game.Choose(form + "provinceDropdown", 1);
            Game.Loaded(form + "cityDropdown", "请选择市", "北京市");
            Assert.Equal(Game.Doc("InputCity"), Confirm(form));
            Game.Choose(form + "cityDropdown", 1);
            Game.Loaded(form + "dealerDropdown", "请选择经销商", "北京东城塔尔达4S店", "北京海淀塔尔达4S店");
            Assert.Equal(Game.Doc("InputAgency"), Confirm(form));
            Game.Choose(form + "dealerDropdown", 2);
        }

        // What the app prints while the command runs.
        static string Printed(string command)
        {
            // Console output is swapped for the length of the command and put back in finally, so
            // a failing command still leaves the console as it was.
            TextWriter stdout = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try { Game.Do(command); }
            finally { Console.SetOut(stdout); }
            return printed.ToString();
        }

        static void AssertUnselected(string button)
        {
            Assert.False(Game.Shown(Menu + button + "/Select"));
            Assert.Equal(0.5f, Game.Find(Menu + button + "/Text").GetComponent<Text>().color.a);
        }

        [Fact]
        public void EnquiryIsSentWithTheChosenDealerAndCar()
        {
            GetCar();
            // The list is taken before the clicks and read after them, so the test relies on it
            // filling as replies arrive.
            List<BackstageEvent> replies = Game.Replies(InteractionType.BackstageBillForm);
            Game.Do("click " + Menu + "btnBookDrive");
            Assert.True(Game.Shown(Enquiry));
            ChooseDealer(Enquiry, 1);
            Game.Loaded(Enquiry + "carTypeDropdown", "请选择款型", "塔尔达 S1", "塔尔达 S3", "塔尔达 X5");
            // Option 2 of the car list is its second model, which the test expects to end up as
            // choiceCarID car02.
            Game.Choose(Enquiry + "carTypeDropdown", 2);
            Game.Do("type " + Enquiry + "nameInputfield 张三");
            Game.Do("type " + Enquiry + "phoneInputField 13912345678");

            Game.Do("click " + Enquiry + "confirmButton");
            // The test runs the game until the panel hides, then takes the last form reply as the
            // one this confirm sent.
            Assert.True(Game.RunUntil(() => !Game.Shown(Enquiry)));
            BackstageEvent sent = replies.Last();
            Assert.Equal(GlobalControl.ROOTurl + "api/form/enquiry", sent.Url);
            Assert.Equal("{\"ok\":\"1\"}", sent.Info);
            Assert.Equal(Game.Doc("EnquirySucess"), Game.Text(Hint + "/content"));
            Assert.Equal("101", GlobalControl.agencyID);
            Assert.Equal("car02", GlobalControl.choiceCarID);
            AssertUnselected("btnBookDrive");
        }

        [Fact]
        public void EnquiryShowsTheHintOfEachMissingField()
        {
            GetCar();
            Game.Do("click " + Menu + "btnBookDrive");
            Assert.Equal(Game.Doc("InputName"), Confirm(Enquiry));
            Game.Do("type " + Enquiry + "nameInputfield 张三");
            // A ten-digit number, then an eleven-digit one not starting with 1, both give the
            // phone hint; only the eleven-digit number starting with 1 gets past it.
            Game.Do("type " + Enquiry + "phoneInputField 1391234567");
            Assert.Equal(Game.Doc("InputTele"), Confirm(Enquiry));
            Game.Do("type " + Enquiry + "phoneInputField 23912345678");
            Assert.Equal(Game.Doc("InputTele"), Confirm(Enquiry));
            Game.Do("type " + Enquiry + "phoneInputField 13912345678");
            AsksForEachChoice(Enquiry);
            // The car list is loaded but nothing is chosen from it, so the confirm stops at the
            // car type hint and the panel stays open.
            Game.Loaded(Enquiry + "carTypeDropdown", "请选择款型", "塔尔达 S1", "塔尔达 X5");
            Assert.Equal(Game.Doc("InputCarType"), Confirm(Enquiry));
            Assert.True(Game.Shown(Enquiry));
        }

        [Fact]
        public void DealerIsCalledAfterTheConfirmDialogAndTheCallLog()
        {
            GetCar();
            List<BackstageEvent> replies = Game.Replies(InteractionType.BackstageBillForm);
            Game.Do("click " + Menu + "btnAgency");
            Assert.True(Game.Shown(Dealer));
            ChooseDealer(Dealer, 1);

            // The confirm must not dial yet: it only opens the 是否呼叫 alert, and the call log
            // request to api/log/tele goes out before Yes is pressed.
            Assert.DoesNotContain("Application.OpenURL", Printed("click " + Dealer + "confirmButton"));
            Assert.True(Game.Shown(Alert));
            Assert.Equal("是否呼叫", Game.Text(Alert + "/content"));
            Assert.True(Game.RunUntil(() => replies.Exists(e => e.Url == GlobalControl.ROOTurl + "api/log/tele")));
            // Application.OpenURL is observed through what it prints, so the dial is checked by
            // the tel URL in the captured output.
            Assert.Contains("Application.OpenURL tel://010-64001001", Printed("click " + Alert + "/btnYes"));
            Assert.False(Game.Shown(Alert));
            Assert.False(Game.Shown(Dealer));
            AssertUnselected("btnAgency");
        }

        [Fact]
        public void DealerPageStaysShutWithoutPermissionAndAsksForEachChoice()
        {
            GetCar();
            // With agency permission 0, the menu button shows the Coming hint instead of the
            // panel, and after wait 2.1 the hint is gone.
            GlobalControl.permission.agency = "0";
            Game.Do("click " + Menu + "btnAgency");
            Assert.False(Game.Shown(Dealer));
            Assert.Equal(Game.Doc("Coming"), Game.Text(Hint + "/content"));
            Game.Do("wait 2.1");
            Assert.False(Game.Shown(Hint));
            AssertUnselected("btnAgency");

            GlobalControl.permission.agency = "1";
            Game.Do("click " + Menu + "btnAgency");
            Assert.True(Game.Shown(Dealer));
            AsksForEachChoice(Dealer);
            Game.Do("click " + Dealer + "confirmButton");
            // No in the alert closes it without dialling and leaves the dealer panel open for
            // another choice.
            Assert.DoesNotContain("Application.OpenURL", Printed("click " + Alert + "/btnNo"));
            Assert.False(Game.Shown(Alert));
            Assert.True(Game.Shown(Dealer));
        }
    }
}
