/*
 * Pins game rules to fixed numbers: SpawnMgr's per-wave damage, speed and hit formulas, the tier
 * counts of a wave, BigInteger short formatting, and how saved tower upgrade lists merge with the
 * item table.
 */
using System.IO;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void WaveFormulasFollowTheShippedTables()
        {
            Scene.Start();
            var spawn = SpawnMgr.S;
            long[] waves = { 0, 5, 10, 11, 50, 51, 100000, 100001 };
            // After wave 10, damage grows faster than the wave number (11 gives 12, 51 gives 93),
            // and wave 100001 gives 0.
            Assert.Equal(new long[] { 1, 5, 10, 12, 90, 93, 299940, 0 }, waves.Select(spawn.GetAttDamageValue));
            Assert.Equal(1, spawn.GetAttSpeedValue(1));
            Assert.Equal(0.9025, spawn.GetAttSpeedValue(3), 4);
            Assert.Equal(0.63025 * 0.98, spawn.GetAttSpeedValue(11), 4);
            Assert.Equal(0, spawn.GetAttSpeedValue(100001));
            Assert.Equal(14, spawn.GetWaveTotalHit(1), 4);

            double slow = spawn.GetAttSpeedValue(153);
            Assert.True(slow < 0.1);
            Assert.Equal(140, spawn.GetWaveTotalHit(153), 4);
            // The expected value scales 399 by 0.1 over the speed and truncates it; a speed of
            // 0.05 would give 798.
            Assert.Equal((long)(399 * 0.1 / slow), spawn.GetAttDamageAppliedByMinSpeed(153));
        }

        [Fact]
        public void AWaveSpawnsItsBallsTierByTier()
        {
            Scene.Start();
            var before = Scene.Active<EnermyBase>();
            DataClassHandler<GameData>.data.wave = 20;
            SpawnMgr.S.StartCreateEnermy();
            // Except removes the balls already on screen, leaving only the 46 new balls of wave
            // 20.
            var wave = Scene.Active<EnermyBase>().Except(before).ToArray();
            var sizes = Enumerable.Range(0, 4).Select(s => wave.Count(b => b.transform.localScale.x == Define.ENERMY_SIZE[s]));
            Assert.Equal(new[] { 34, 9, 2, 1 }, sizes);
        }

        [Fact]
        public void ShortNumbersUseTheLargestUnit()
        {
            string[] values = { "999", "1000", "1005", "1050", "1234567", "1000000000", "1000000000000", "1000000000000000", "1000000000000000000" };
            var shorts = values.Select(v => new BigInteger(v).BigToShortString(" ", BigIntToShortHelper.ShortType.ShortLine));
            // 1005 shows as 1 K because only two decimals are kept; after T, the units continue as
            // aa and ab.
            Assert.Equal(new[] { "999", "1 K", "1 K", "1.05 K", "1.23 M", "1 B", "1 T", "1 aa", "1 ab" }, shorts);
        }

        [Fact]
        public void SavedLevelsSurviveAndNewTableItemsJoinOldSaves()
        {
            string save = Scene.Start();
            Engine.Quit();
            string file = Path.Combine(save, "GameData.json");
            string json = File.ReadAllText(file);
            // Replace changes every tower list that starts with items 1 and 2 at level 1 into item
            // 1 at level 4 followed by item 9 at level 3, which drops item 2.
            File.WriteAllText(file, json.Replace("{\"m_ItemID\":1,\"m_ItemLevel\":1},{\"m_ItemID\":2,\"m_ItemLevel\":1}", "{\"m_ItemID\":1,\"m_ItemLevel\":4},{\"m_ItemID\":9,\"m_ItemLevel\":3}"));

            Scene.Start(save);
            // Tower 2 now shows power at level 4 (104) and speed back at its base price of 51.
            // After quitting, item 2 is added again at the end, at level 1.
            Assert.Equal("104", Scene.Text("UIRoot/GamingPanel/Towers/PlaneItem2/Power/Price"));
            Assert.Equal("51", Scene.Text("UIRoot/GamingPanel/Towers/PlaneItem2/Speed/Price"));
            Engine.Quit();
            Assert.Equal(3, DataClassHandler<GameData>.data.lstTowerData[2].m_UpgradeInfoList.Count);
            Assert.Contains("{\"m_ItemID\":1,\"m_ItemLevel\":4},{\"m_ItemID\":9,\"m_ItemLevel\":3},{\"m_ItemID\":2,\"m_ItemLevel\":1}", File.ReadAllText(file));
        }
    }
}
