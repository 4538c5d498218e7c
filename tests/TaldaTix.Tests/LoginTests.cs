using UnityEngine;
using Xunit;

namespace TaldaTix.Tests
{
    [Collection("game")]
    public class LoginTests
    {
        [Fact]
        public void StartOpensLoginPage()
        {
            Game.Boot();
            Assert.True(Game.RunUntil(() => Game.Find("Environment_Main/Canvas2D/LoginCanvas") != null));
        }
    }
}
