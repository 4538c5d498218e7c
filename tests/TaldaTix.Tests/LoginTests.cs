/*
 * Checks the phone login page against the running server. Asking for a code starts a countdown and
 * stores the code the server replies with. Logging in with that code saves the phone, token and
 * user id to PlayerPrefs and shows the select canvas. A short phone, a wrong code or a failing URL
 * leaves the page in place with an alert, and a saved token logs the next start in without the
 * page. Each test boots a fresh app and waits for the portrait layout before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TaldaTix.Tests
{
    [Collection("game")]
    public class LoginTests
    {
        const string Canvas = "Environment_Main/Canvas2D";
        const string Login = Canvas + "/LoginCanvas/";
        const string Alert = Canvas + "/WindowAlert";
        const string Phone = "13800138000";

        static bool Portrait()
        {
            // True once the canvas scaler has the 1242 by 2208 reference resolution; Start waits
            // on this before any test acts.
            return Game.Find(Canvas).GetComponent<CanvasScaler>().referenceResolution == new Vector2(1242f, 2208f);
        }

        static bool SelectShown()
        {
            // The select canvas is hidden by its scale rather than by deactivation, so being shown
            // is read from the scale.
            return Game.Find(Canvas + "/SelectCanvas").transform.localScale == Vector3.one;
        }

        static void Start()
        {
            Game.Boot();
            Assert.True(Game.RunUntil(Portrait));
        }

        [Fact]
        public void StartOpensTheLoginPage()
        {
            Start();
            Assert.True(Game.Find(Login).activeSelf);
            Assert.False(SelectShown());
            string page = Game.Do("show " + Login);
            foreach (string part in new[] { "phoneInputField", "codeInputField", "getCodeButton", "loginButton" })
                Assert.Contains(part, page);
        }

        [Fact]
        public void GetCodeStartsTheCountdownAndTheServerSendsTheCode()
        {
            Start();
            Game.GetCode(Phone);
            // The countdown shows two digits and an s, and the code is six digits.
            Assert.Matches(@"^\d\ds$", Game.Text(Login + "codeText"));
            Assert.Matches(@"^\d{6}$", GlobalControl.code);
            Assert.False(Game.Find(Alert).activeSelf);
        }

        [Fact]
        public void ShortPhoneShowsTheAlertAndSendsNothing()
        {
            Start();
            // Ten digits, one short of the eleven-digit phone used elsewhere.
            Game.Do("type " + Login + "phoneInputField 1380013800");
            Game.Do("click " + Login + "getCodeButton");
            Assert.True(Game.Find(Alert).activeSelf);
            Assert.Equal("手机号输入有误", Game.Text(Alert + "/head"));
            // For one second of game frames no code arrives, and the countdown text stays empty.
            Assert.False(Game.RunUntil(() => GlobalControl.code != null, 1));
            Assert.Equal("", Game.Text(Login + "codeText"));
        }

        [Fact]
        public void LoginWithTheCodeOpensTheSelectCanvas()
        {
            Start();
            Game.GetCode(Phone);
            Game.EnterCode(GlobalControl.code);
            Assert.True(Game.RunUntil(() => GlobalControl.isOnLine));
            Assert.False(Game.Find(Login).activeSelf);
            Assert.True(SelectShown());
            Assert.Equal(Phone, PlayerPrefs.GetString("PhoneNumber"));
            Assert.Equal(GlobalControl.token, PlayerPrefs.GetString("token"));
            Assert.Equal(GlobalControl.userID, PlayerPrefs.GetString("uid"));
            Assert.NotEmpty(GlobalControl.token);
            Assert.NotEmpty(GlobalControl.userID);
        }

        [Fact]
        public void WrongCodeShowsTheAlertAndKeepsTheLoginPage()
        {
            Start();
            Game.GetCode(Phone);
            // Picks a six-digit code that cannot equal the one the server sent.
            Game.EnterCode(GlobalControl.code == "000000" ? "000001" : "000000");
            Assert.True(Game.Find(Alert).activeSelf);
            Assert.Equal("验证码输入有误", Game.Text(Alert + "/head"));
            Assert.False(Game.RunUntil(() => GlobalControl.isOnLine, 1));
            Assert.True(Game.Find(Login).activeSelf);
            Assert.Equal("", PlayerPrefs.GetString("token"));
        }

        [Fact]
        public void CodeOrLoginThatFailsOnTheNetworkIsAnswered()
        {
            Start();
            string url = GlobalControl.codeURL;
            // The code request goes to a path the test expects to fail; the button text returning
            // to its first label shows the failure was answered. The URL is put back before a real
            // code is fetched.
            GlobalControl.codeURL = "api/user/missing";
            Game.Do("type " + Login + "phoneInputField " + Phone);
            Game.Do("click " + Login + "getCodeButton");
            Assert.True(Game.RunUntil(() => Game.Text(Login + "codeText") == "获取验证码"));
            GlobalControl.codeURL = url;
            Game.GetCode(Phone);
            // Now only the login request fails: an alert shows and the app stays offline.
            GlobalControl.loginURL = "api/user/missing";
            Game.EnterCode(GlobalControl.code);
            Assert.True(Game.RunUntil(() => Game.Find(Alert).activeSelf));
            Assert.False(GlobalControl.isOnLine);
        }

        // The next start on the same phone: a fresh boot on the last one's persistent folder, which the login page
        // reads a frame after the boot (MainScene enters on the first frame and sets up its environment on the next).
        [Fact]
        public void NextStartLogsInWithTheSavedToken()
        {
            Start();
            Game.GetCode(Phone);
            Game.EnterCode(GlobalControl.code);
            Assert.True(Game.RunUntil(() => GlobalControl.isOnLine));
            string folder = Engine.PersistentDataPath, token = GlobalControl.token;

            Game.Boot();
            Engine.PersistentDataPath = folder;
            Assert.True(Game.RunUntil(() => GlobalControl.isOnLine));
            Assert.False(Game.Find(Login).activeSelf);
            Assert.True(SelectShown());
            Assert.Equal(token, GlobalControl.token);
            // Besides logging in, the saved phone is written back into the phone field.
            Assert.Equal(Phone, Game.Find(Login + "phoneInputField").GetComponent<InputField>().text);
        }

        [Fact]
        public void TokenTheServerDidNotIssueOpensTheLoginPage()
        {
            Game.Boot();
            // The prefs are set after the boot but before any frame runs, so startup finds a phone
            // with a token the server never issued.
            PlayerPrefs.SetString("PhoneNumber", Phone);
            PlayerPrefs.SetString("token", "not-issued");
            Assert.True(Game.RunUntil(Portrait));
            Assert.True(Game.Find(Login).activeSelf);
            Assert.False(SelectShown());
            Assert.False(GlobalControl.isOnLine);
        }
    }
}
