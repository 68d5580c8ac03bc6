/*
 * Drives whole play sessions and checks what the player would see. Each test calls Scene.Start for
 * a fresh game, advances time with Scene.Run in 1/60 s frames, and acts through EasyTouch.Touch,
 * Scene.Click, EventSystem sends or direct calls such as Hit, SpawnEnemy and AddCoins. Results are
 * read back from HUD labels found by path and from objects found through Scene.Active. Saving is
 * tested with Engine.Quit followed by Scene.Start on the folder the first Start returned.
 */
using System;
using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using Newtonsoft.Json;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        const string Gaming = "UIRoot/GamingPanel/";

        static EnermyBase[] Balls()
        {
            return Scene.Active<EnermyBase>();
        }

        static int Size(EnermyBase ball)
        {
            // Maps a ball's x scale back to its size tier by exact float lookup in
            // Define.ENERMY_SIZE; a scale that is not in the table gives -1.
            return Array.IndexOf(Define.ENERMY_SIZE, ball.transform.localScale.x);
        }

        static GameObject[] Coins()
        {
            return Scene.Active<SpriteRenderer>().Where(r => r.name.StartsWith("FlyCoins")).Select(r => r.gameObject).ToArray();
        }

        static EnermyBase Spawn(int size, int wave, Vector3 pos)
        {
            // The wave stays changed after this call, and the position is set only after
            // SpawnEnemy returns, so it replaces wherever the spawner put the ball.
            DataClassHandler<GameData>.data.wave = wave;
            var ball = SpawnMgr.S.SpawnEnemy(size);
            ball.transform.position = pos;
            return ball;
        }

        [Fact]
        public void GameStartsWithPanelsTowersAndTheFirstWave()
        {
            Scene.Start();
            Scene.Run(150);
            Assert.Contains("GamingPanel", Scene.Panels());
            Assert.Contains("WorldUIPanel", Scene.Panels());
            Assert.Equal(4, Scene.Active<TowerBase>().Length);
            Assert.Equal(10, Balls().Length);
            Assert.Equal("0", Scene.Text(Gaming + "Top/Coin/Txt"));
            Assert.Equal("0", Scene.Text(Gaming + "Top/Wave/Current"));
            Assert.Equal("1", Scene.Text(Gaming + "Top/Wave/Next"));
        }

        [Fact]
        public void BallsFallHiddenAboveTheScreenAndPushApart()
        {
            Scene.Start();
            Scene.Run(1);
            var balls = Balls();
            Assert.All(balls, b => Assert.True(b.transform.position.y > 9 && !b.renderer.enabled));
            var startY = balls.Select(b => b.transform.position.y).ToArray();
            // After 1.5 s (90 frames) every ball must be lower than where it started, and its
            // renderer must be on exactly when it is below y 9.
            Scene.Run(90);
            Assert.All(balls, b => Assert.True(b.transform.position.y < startY[Array.IndexOf(balls, b)]));
            Assert.All(balls, b => Assert.Equal(b.transform.position.y < 9, b.renderer.enabled));

            // Ball 1 is put about 0.07 units from ball 0 (0.05 on each axis); a third of a second
            // later they must be more than 0.15 apart.
            balls[1].transform.position = balls[0].transform.position + new Vector3(0.05f, 0.05f);
            Scene.Run(20);
            Assert.True((balls[1].transform.position - balls[0].transform.position).magnitude > 0.15f);
        }

        [Fact]
        public void TapFiresAtTheNearestBallAndCountsAmmo()
        {
            Scene.Start();
            var ammo = GameObject.Find(Gaming + "Top/Ammo").GetComponentsInChildren<Image>(true);
            // A touch with the extra flag set must neither fire a bullet nor light an ammo icon;
            // the plain touches below do both.
            EasyTouch.Touch(new Vector2(540, 1400), true);
            Assert.Empty(Scene.Active<BullectBase>());
            Assert.Equal(0, ammo.Count(i => i.enabled));

            EasyTouch.Touch(new Vector2(540, 1400));
            // The touch is projected 15 units in front of the camera, which Scene.Start puts at z
            // -10, so the point lies at z 5; aiming uses only its x and y.
            var touch = Camera.main.ScreenToWorldPoint(new Vector3(540, 1400, 15));
            var nearest = Balls().OrderBy(b => (b.transform.position - touch).sqrMagnitude).First();
            var bullet = Scene.Active<BullectBase>().Single();
            // (-sin a, cos a) is the bullet's local up axis after a z rotation of a; a dot product
            // above 0.999 means that axis points within about 2.6 degrees of the nearest ball.
            float angle = bullet.transform.eulerAngles.z * Mathf.Deg2Rad;
            var aim = (Vector2)(nearest.transform.position - touch);
            Assert.True(Vector2.Dot(new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)), aim.normalized) > 0.999f);
            Assert.Equal(1, ammo.Count(i => i.enabled));

            // Nine more shots light all ten icons; the eleventh shot below brings the count back
            // to zero.
            for (int i = 0; i < 9; i++)
            {
                EasyTouch.Touch(new Vector2(540, 1400));
            }
            Assert.Equal(10, ammo.Count(i => i.enabled));
            EasyTouch.Touch(new Vector2(540, 1400));
            Assert.Equal(0, ammo.Count(i => i.enabled));

            // After the gaming panel is closed and a frame has run, an UpdateBullectCount event
            // must leave the icons it held unlit.
            TMonoSingleton<UIMgr>.S.ClosePanel(TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel));
            Scene.Run(1);
            TSingleton<EventSystem>.S.Send(EventID.UpdateBullectCount, 3);
            Assert.Equal(0, ammo.Count(i => i.enabled));
        }

        [Fact]
        public void TowersShootTheNearestBallInReachAndTurnTheirPlane()
        {
            Scene.Start();
            Scene.Run(35);
            Assert.Empty(Scene.Active<BullectBase>());

            var towers = Scene.Active<TowerBase>();
            // Ball 0 is put about 3.6 units from tower 0 (offset 2, 3); within two frames four
            // bullets must exist.
            Balls()[0].transform.position = towers[0].transform.position + new Vector3(2, 3);
            Scene.Run(2);
            Assert.Equal(4, Scene.Active<BullectBase>().Length);
            Scene.Run(20);
            var plane = GameObject.Find(Gaming + "Towers/PlaneItem0/Plane").transform;
            // Adding 360 and taking the remainder brings the tower's z rotation into the 0 to 360
            // range that eulerAngles reports, so -30 compares as 330; the check is to one decimal
            // place.
            Assert.Equal((towers[0].Rotation.z + 360) % 360, plane.eulerAngles.z, 1);
            Assert.NotEqual(0, plane.eulerAngles.z);
        }

        [Fact]
        public void HitsCountDownThenBurstIntoCoinsAndSplit()
        {
            Scene.Start();
            var ball = Spawn(2, 5, new Vector3(0, 8));
            Assert.Equal("15", ball.m_Txt.text);
            ball.Hit(1);
            Assert.Equal("14", ball.m_Txt.text);
            // The last 14 hits take the ball to zero. It is deactivated and three coins fly out,
            // and the size-1 balls in the whole scene must then number four.
            ball.Hit(14);
            Assert.False(ball.gameObject.activeSelf);
            Assert.Equal(4, Balls().Count(b => Size(b) == 1));
            Assert.Equal(3, Coins().Length);

            Scene.Run(65);
            var icon = GameObject.Find(Gaming + "Top/Coin").transform.position;
            // The coin icon's position is converted from the UI camera to world space; after 65
            // frames every coin must be within 0.2 units of that point.
            var target = GameExtensions.UIPosToScenePos(Camera.main, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, icon);
            Assert.All(Coins(), c => Assert.True((c.transform.position - target).magnitude < 0.2f));
            Scene.Run(5);
            Assert.Equal("3", Scene.Text(Gaming + "Top/Coin/Txt"));

            // 3 + 1231 = 1234 coins, which shows as 1.23 with the unit K on a second line.
            PlayerInfoMgr.AddCoins(1231);
            Assert.Equal("1.23\nK", Scene.Text(Gaming + "Top/Coin/Txt"));
        }

        [Fact]
        public void SliderFollowsTheWaveAndTheLastBallStartsTheNext()
        {
            Scene.Start();
            var slider = GameObject.Find(Gaming + "Top/Wave").GetComponent<Slider>();
            var balls = Balls();
            balls[0].Hit();
            // One Hit with no argument on one of the ten first-wave balls must put the slider at
            // 0.1, to three decimals.
            Assert.Equal(0.1f, slider.value, 3);
            foreach (var ball in balls.Skip(1))
            {
                ball.Hit();
            }
            // Once every first-wave ball is hit, the slider resets and the labels move to 1 and 2.
            // The next wave then holds 9, 2, 1 and 0 balls of tiers 0 to 3, twelve in all.
            Assert.Equal(0, slider.value);
            Assert.Equal("1", Scene.Text(Gaming + "Top/Wave/Current"));
            Assert.Equal("2", Scene.Text(Gaming + "Top/Wave/Next"));
            Assert.Equal(new[] { 9, 2, 1, 0 }, Enumerable.Range(0, 4).Select(s => Balls().Count(b => Size(b) == s)));
        }

        [Fact]
        public void UpgradeButtonsRaiseLevelAndPrice()
        {
            Scene.Start();
            Scene.Click(Gaming + "Towers/PlaneItem0/Power");
            Scene.Click(Gaming + "Towers/PlaneItem0/Speed");
            Scene.Click(Gaming + "Towers/PlaneItem0/Speed");
            // One Power click raises PlaneItem0's price from 101, which untouched PlaneItem1 still
            // shows, to 102. Two Speed clicks give 53 and take that upgrade entry from level 1 to
            // level 3.
            Assert.Equal("102", Scene.Text(Gaming + "Towers/PlaneItem0/Power/Price"));
            Assert.Equal("53", Scene.Text(Gaming + "Towers/PlaneItem0/Speed/Price"));
            Assert.Equal("101", Scene.Text(Gaming + "Towers/PlaneItem1/Power/Price"));
            Assert.Equal(3, DataClassHandler<GameData>.data.lstTowerData[0].m_UpgradeInfoList[1].m_ItemLevel);
        }

        [Fact]
        public void SkillButtonsHitWithTheScreenOrTheLine()
        {
            Scene.Start();
            var pool = TMonoSingleton<GameObjectPoolMgr>.S;
            // A RaySkill object is taken from the pool and handed back before any skill is used,
            // so the pool already holds a recycled one.
            pool.Recycle(pool.Allocate("RaySkill"));
            var towers = Scene.Active<TowerBase>();
            // A tier 0 ball four units above tower 3 must be gone about two seconds (121 frames)
            // after that tower's skill, with no LineHit left under it.
            var burst = Spawn(0, 0, towers[3].transform.position + new Vector3(0, 4));
            Scene.Click(Gaming + "Towers/PlaneItem3/Skill");
            Scene.Run(121);
            Assert.False(burst.gameObject.activeSelf);
            Assert.Empty(burst.GetComponentsInChildren<LineHit>(true));
            var onLine = Spawn(2, 5, towers[2].transform.position + new Vector3(0, 4));
            var offLine = Spawn(2, 5, towers[0].transform.position + new Vector3(0, 4));
            // Within six frames, tower 2's skill must lower the count of the ball straight above
            // that tower, while the ball above tower 0 keeps its 15.
            Scene.Click(Gaming + "Towers/PlaneItem2/Skill");
            Scene.Run(6);
            Assert.Equal("15", offLine.m_Txt.text);
            Assert.True(int.Parse(onLine.m_Txt.text) < 15);

            Scene.Click(Gaming + "Towers/PlaneItem0/Skill");
            Scene.Run(2);
            Assert.Equal("5", offLine.m_Txt.text);
        }

        [Fact]
        public void PlaneIconCyclesTheTenPlanes()
        {
            Scene.Start();
            var icon = GameObject.Find(Gaming + "Towers/PlaneItem1/Plane").GetComponent<Image>();
            var names = Enumerable.Range(0, 11).Select(i =>
            {
                Scene.Click(Gaming + "Towers/PlaneItem1/Plane");
                return icon.sprite.name;
            }).ToArray();
            // Eleven clicks must show plane_01 to plane_10 in turn (D2 pads the number to two
            // digits) and then wrap back to plane_01.
            Assert.Equal(Enumerable.Range(1, 10).Select(i => $"plane_{i:D2}").Append("plane_01"), names);
        }

        [Fact]
        public void CloudsAndEffectsComeAndReturnToThePool()
        {
            Scene.Start();
            var cloud = Scene.Active<CloudBase>().Single();
            float x = cloud.transform.position.x;
            Balls()[0].Hit();
            Assert.Equal(2, Scene.Active<ParticleSystem>().Length);
            Scene.Run(61);
            Assert.Empty(Scene.Active<ParticleSystem>());

            // About four seconds later a second cloud must exist and the first must have moved
            // right; once moved to x 6, it is deactivated within one frame.
            Scene.Run(250);
            Assert.Equal(2, Scene.Active<CloudBase>().Length);
            Assert.True(cloud.transform.position.x > x);
            cloud.transform.position = new Vector3(6, 0);
            Scene.Run(1);
            Assert.False(cloud.gameObject.activeSelf);
        }

        [Fact]
        public void QuitSavesAndStartLoads()
        {
            // Start returns the save folder; hitting every ball finishes the first wave before the
            // coins and the upgrade are added.
            string save = Scene.Start();
            foreach (var ball in Balls())
            {
                ball.Hit();
            }
            PlayerInfoMgr.AddCoins(40);
            Scene.Click(Gaming + "Towers/PlaneItem3/Power");
            Engine.Quit();

            Scene.Start(save);
            Assert.Equal("1", Scene.Text(Gaming + "Top/Wave/Current"));
            Assert.Equal("40", Scene.Text(Gaming + "Top/Coin/Txt"));
            Assert.Equal("102", Scene.Text(Gaming + "Towers/PlaneItem3/Power/Price"));
            Assert.Equal("101", Scene.Text(Gaming + "Towers/PlaneItem0/Power/Price"));
            Assert.Equal(12, Balls().Length);

            // Reads the saved file directly: it holds 40 coins, so adding 2 gives the string 42.
            var saved = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(Path.Combine(save, "GameData.json")));
            saved.AddGoldCount(2);
            Assert.Equal("42", saved.strCoins);
        }

        [Fact]
        public void ALaterDayThanTheSignedOneOpensSignPanel()
        {
            string save = Scene.Start();
            Assert.Contains("SignPanel", Scene.Panels());
            Scene.Click("UIRoot/SignPanel/Close");
            Scene.Run(20);
            Assert.DoesNotContain("SignPanel", Scene.Panels());
            Engine.Quit();

            string file = Path.Combine(save, "GameData.json");
            // Setting passDay from -1 to 0 must keep the panel closed on the next start. The exact
            // compact JSON text has to match, or Replace changes nothing.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"passDay\":-1", "\"passDay\":0"));
            Scene.Start(save);
            Assert.DoesNotContain("SignPanel", Scene.Panels());
            Engine.Quit();

            string today = DateTime.Now.ToLongDateString(), yesterday = DateTime.Now.AddDays(-1).ToLongDateString();
            // Moves the first-start date back one day. The text is matched as today's long date in
            // the current culture, so it must have been saved in that format.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"fistStartTimeString\":\"" + today, "\"fistStartTimeString\":\"" + yesterday));
            Scene.Start(save);
            Assert.Contains("SignPanel", Scene.Panels());
        }
    }
}
