/*
 * Drives the test-drive booking form end to end through the shared Game helpers. Each test logs in
 * on a fresh boot and opens the form. It fills the cascading dropdowns in order: province, city,
 * dealer, then car type, each loading its options only after the one before is chosen. Confirm
 * reads and closes the resulting alert. One test books and checks the stored ids; the other
 * confirms after each added field and checks which hint comes back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TaldaTix.Tests
{
    [Collection("game")]
    public class FormTests
    {
        const string Canvas = "Environment_Main/Canvas2D/";
        const string Form = Canvas + "BookDriveCanvas/";
        const string Alert = Canvas + "WindowAlert";

        // Logs in with the code the server sends, then opens the test-drive form from the select canvas.
        static void OpenBookDrive()
        {
            Game.LogIn();
            Game.Do("click " + Canvas + "SelectCanvas/SelectMask/Grid/BookDrive/Yes");
            Assert.True(Game.Find(Form).activeSelf);
            // Option 0 of each dropdown is its placeholder, so real choices start at index 1.
            Game.Loaded(Form + "provinceDropdown", "请选择省", "北京", "河北");
        }

        // Confirms the form and reads the alert's text, then closes the alert.
        static string Confirm()
        {
            Game.Do("click " + Form + "confirmButton");
            // The alert can appear frames after the click, so frames run until it is active.
            Assert.True(Game.RunUntil(() => Game.Find(Alert).activeSelf));
            string text = Game.Text(Alert + "/content");
            Game.Do("click " + Alert + "/btnYes");
            return text;
        }

        [Fact]
        public void BookDriveIsBookedWithTheChosenDealerAndCar()
        {
            OpenBookDrive();
            Game.Choose(Form + "provinceDropdown", 1);
            Game.Loaded(Form + "cityDropdown", "请选择市", "北京市");
            Game.Choose(Form + "cityDropdown", 1);
            Game.Loaded(Form + "dealerDropdown", "请选择经销商", "北京东城塔尔达4S店", "北京海淀塔尔达4S店");
            // Opening the list creates its items so the dealer's address label can be read; the
            // second click closes it again before choosing.
            Game.Do("click " + Form + "dealerDropdown");
            Assert.Equal("北京市东城区东直门外大街18号",
                Game.Text(Form + "dealerDropdown/Dropdown List/Item 1: 北京东城塔尔达4S店/Address"));
            Game.Do("click " + Form + "dealerDropdown");
            Game.Choose(Form + "dealerDropdown", 1);
            Game.Loaded(Form + "carTypeDropdown", "请选择车型", "塔尔达 S1", "塔尔达 S3", "塔尔达 X5");
            Game.Choose(Form + "carTypeDropdown", 2);
            Game.Do("type " + Form + "nameInputfield 张三");
            Game.Do("type " + Form + "phoneInputField 13912345678");

            // A complete form closes after the success alert and keeps the ids of the chosen
            // dealer and car.
            Assert.Equal(Game.Doc("BookSuccess"), Confirm());
            Assert.False(Game.Find(Form).activeSelf);
            Assert.Equal("101", GlobalControl.agencyID);
            Assert.Equal("car02", GlobalControl.choiceCarID);
        }

        [Fact]
        public void BookDriveShowsTheHintOfEachMissingField()
        {
            OpenBookDrive();
            Assert.Equal(Game.Doc("InputName"), Confirm());
            Game.Do("type " + Form + "nameInputfield 张三");
            // Ten digits, and then eleven digits starting with 2, both give the same phone hint.
            Game.Do("type " + Form + "phoneInputField 1391234567");
            Assert.Equal(Game.Doc("InputTele"), Confirm());
            Game.Do("type " + Form + "phoneInputField 23912345678");
            Assert.Equal(Game.Doc("InputTele"), Confirm());
            Game.Do("type " + Form + "phoneInputField 13912345678");
            Assert.Equal(Game.Doc("InputProvince"), Confirm());
            Game.Choose(Form + "provinceDropdown", 1);
            Game.Loaded(Form + "cityDropdown", "请选择市", "北京市");
            Assert.Equal(Game.Doc("InputCity"), Confirm());
            Game.Choose(Form + "cityDropdown", 1);
            Game.Loaded(Form + "dealerDropdown", "请选择经销商", "北京东城塔尔达4S店", "北京海淀塔尔达4S店");
            Assert.Equal(Game.Doc("InputAgency"), Confirm());
            // Dealer 2 offers two cars where dealer 1 offers three, so the car list follows the
            // dealer.
            Game.Choose(Form + "dealerDropdown", 2);
            Game.Loaded(Form + "carTypeDropdown", "请选择车型", "塔尔达 S1", "塔尔达 X5");
            Assert.Equal(Game.Doc("InputCarType"), Confirm());
            Assert.True(Game.Find(Form).activeSelf);
        }
    }
}
