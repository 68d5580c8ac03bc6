using System.Linq;
using SydaTia.Game;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void GameStartsWithPanelsTowersAndTheFirstWave()
        {
            Scene.Start();
            Scene.Run(150);
            Assert.Contains("GamingPanel", Scene.Panels());
            Assert.Contains("WorldUIPanel", Scene.Panels());
            Assert.Equal(4, Scene.Active<TowerBase>().Length);
            Assert.Equal(10, Scene.Active<EnermyBase>().Length);
            Assert.Equal("0", Scene.Text("UIRoot/GamingPanel/Top/Coin/Txt"));
            Assert.Equal("0", Scene.Text("UIRoot/GamingPanel/Top/Wave/Current"));
            Assert.Equal("1", Scene.Text("UIRoot/GamingPanel/Top/Wave/Next"));
        }
    }
}
