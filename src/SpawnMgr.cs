/*
 * Singleton that spawns gameplay objects and computes wave difficulty. OnSingletonInit caches game
 * data and half the screen size, and subscribes to touches, which fire bullets at the nearest
 * enemy. StartCreateEnermy splits a wave's hit budget across four enemy tiers, spawns them and
 * sets the total HP that AddCurrentWaveHp fills toward. RemoveEnemy counts enemies down and
 * reports level completion. Damage and speed follow curves that are piecewise over
 * TDTowerConfigTable milestones.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using Object = UnityEngine.Object;
using System;
using DG.Tweening;
using QuickEngine.Extensions;
using Random = UnityEngine.Random;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class SpawnMgr : TSingleton<SpawnMgr>
    {
        private float m_MaxPosX;
        private float m_MaxPosY;
        private int m_TouchCount;
        private int m_CloudPosId;
        private double m_TotalWaveHp;
        private double m_CurrentWaveHp;
        private int m_EnermyCount;
        private GameData m_GameData;
        private List<int> m_AvailableEnermy = new List<int>();
        private float m_MinSpeedSpawn = 0.05f;
        private float m_MinAttSpeed = 0.1f;
        private Vector3 m_FlyCoinTarget = Vector3.zero;

        /// <summary>
        /// Ratio of accumulated to total wave HP. It reaches 1 when added hp equals m_TotalWaveHp,
        /// and nothing clamps it above that.
        /// </summary>
        public double CurrentWaveHpPer { get { return m_CurrentWaveHp / m_TotalWaveHp; } }

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_GameData = DataClassHandler<GameData>.data;
            // Half-screen extents are read once here and used by GetRandomSpawnPos, so later
            // screen size changes are not picked up.
            m_MaxPosX = TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2f;
            m_MaxPosY = TMonoSingleton<GameCamMgr>.S.ScreenHeight / 2f;
            
            HedgehogTeam.EasyTouch.EasyTouch.On_TouchStart += OnTouchStart;
        }

        #region 金币

        public void SetFlyCoinTargetPos(Vector3 pos)
        {
            m_FlyCoinTarget = pos;
        }

        /// <summary>
        /// Each coin scatters by a random x and y offset taken from Define.OFFSET_POS, then flies
        /// to m_FlyCoinTarget. It adds exactly one coin and plays the sound on arrival. A count of
        /// zero or less creates nothing.
        /// </summary>
        public void CreateCoins(Vector3 pos, int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject coin = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("FlyCoins");
                coin.transform.parent = TMonoSingleton<GameplayMgr>.S.trsRootEntity;
                coin.transform.position = pos;
                float offx = Define.OFFSET_POS[(RandomHelper.Range(0, Define.OFFSET_POS.Length))];
                float offy = Define.OFFSET_POS[(RandomHelper.Range(0, Define.OFFSET_POS.Length))];
                // Scatters for 0.8 s with OutCubic, then flies 0.3 s to m_FlyCoinTarget. That
                // field is read when the first tween ends, so a target set in the meantime is
                // used.
                coin.transform.DOMove(pos + new Vector3(offx, offy, 0), 0.8f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    coin.transform.DOMove(m_FlyCoinTarget, 0.3f).OnComplete(() =>
                    {
                        PlayerInfoMgr.AddCoins(1);
                        Ixberex.TMonoSingleton<AudioMgr>.S.PlaySound("coin");
                        Ixberex.TMonoSingleton<GameObjectPoolMgr>.S.Recycle(coin);
                    });
                });
            }
        }

        #endregion
        

        #region 子弹

        private void OnTouchStart(HedgehogTeam.EasyTouch.Gesture ges)
        {
            // Touches over UI are skipped so that pressing a button does not fire a bullet.
            if (ges.isOverGui || ges.IsOverUIElement())
            {
                return;
            }
            CreateTouchBullect(ges.GetTouchToWorldPoint(15));
        }
        
        #endregion

        #region 云朵 

        public void StartCreateCloud()
        {
            TMonoSingleton<Timer>.S.Post2Scale(CreateCloud, 5f, -1);
            // Called once directly so the first cloud does not wait on the timer.
            CreateCloud(0);
        }

        private void CreateCloud(int count)
        {
            GameObject cloud = Ixberex.TMonoSingleton<GameObjectPoolMgr>.S.Allocate("cloud");
            cloud.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootEntity);
            // Heights cycle through Define.CLOUD_POS with 0–1 jitter. With 3 entries the index
            // runs 0, 1, 2, 0. x is 1–2 units past the left half-width, so clouds start off-screen
            // left.
            float posY = Define.CLOUD_POS[m_CloudPosId] + RandomHelper.Range(0f, 1f);
            m_CloudPosId++;
            m_CloudPosId = m_CloudPosId % Define.CLOUD_POS.Length;
            float posx = -TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2f - RandomHelper.Range(1f, 2f);
            cloud.transform.position = new Vector3(posx, posY, 5);
        }

        #endregion
        #region 创建敌人

        /// <summary>
        /// Resets the enemy count, spawns each tier's enemies and sums count × fullHit into
        /// totalHit. Total HP is then the min-speed-adjusted damage × totalHit × the difficulty
        /// factor. The current HP is reset to 0 and the UI is notified.
        /// </summary>
        public void StartCreateEnermy()
        {
            m_EnermyCount = 0;
            int wave = m_GameData.wave;
            m_AvailableEnermy.Clear();
            m_AvailableEnermy = GetAvailableEnemies(wave);
            long totalHit = 0;
            for (int i = 0; i < m_AvailableEnermy.Count; i++)
            {
                // i is both the tier slot in the list and the TDEnermyTable row, so list slots 0–3
                // match table rows 0–3.
                totalHit += m_AvailableEnermy[i] * TDEnermyTable.GetData(i).fullHit;
                if (m_AvailableEnermy[i] != 0)
                {
                    for (int j = 0; j < m_AvailableEnermy[i]; j++)
                    {
                        SpawnEnemy(i);
                    }
                }
            }

            double att = GetAttDamageAppliedByMinSpeed(wave);
            m_TotalWaveHp = att * totalHit * TSingleton<PrestigesMgr>.S.GetDifficultyFactor();
            m_CurrentWaveHp = 0;
            TSingleton<EventSystem>.S.Send(EventID.UpdateWaveHp);
        }

        public void AddCurrentWaveHp(double hp)
        {
            m_CurrentWaveHp += hp;
            TSingleton<EventSystem>.S.Send(EventID.UpdateWaveHp);
            
        }

        /// <summary>
        /// Every spawn, including calls made outside StartCreateEnermy, adds to the count that
        /// RemoveEnemy decrements toward level completion.
        /// </summary>
        public EnermyBase SpawnEnemy(int enermyId)
        {
            GameObject enermyObj =TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Enermy");
            enermyObj.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootEntity);
            enermyObj.transform.position = GetRandomSpawnPos();
            EnermyBase enermy = enermyObj.GetComponent<EnermyBase>();
            enermy.InitValue(enermyId);
            m_EnermyCount++;
            return enermy;
        }

        public void RemoveEnemy()
        {
            // Once the count is at or below zero, each further call calls LevelComplete again.
            m_EnermyCount--;
            if(m_EnermyCount <= 0)
            {
                TSingleton<LevelMgr>.S.LevelComplete();
            }
        }
        /// <summary>
        /// Below the 0.1 speed floor, damage is scaled by 0.1/speed to keep damage over time.
        /// Example: att 100 at speed 0.05 gives 100 × 0.1 / 0.05 = 200, which is then truncated to
        /// long.
        /// </summary>
        public long GetAttDamageAppliedByMinSpeed(long wave)
        {
            double att = GetAttDamageValue(wave);

            double speed = GetAttSpeedValue(wave);
            if (speed < m_MinAttSpeed)
            {
                att = att * m_MinAttSpeed / speed;
            }

            return (long)att;
        }

        /// <summary>
        /// Wave 0 is fixed at 10 tier-0 enemies. Otherwise the budget is twice the wave's total
        /// hit, truncated to int, and is divided greedily from row 3 down by each row's
        /// spawningHit, passing the remainder on. Example: spawningHit 10, 5, 2, 1 for rows 3 to 0
        /// and a budget of 27 give tier4 2, remainder 7, then tier3 1, remainder 2, then tier2 1,
        /// remainder 0. Each higher tier also adds lower-tier enemies through
        /// Define.ShapeOnScreenRatio. Slot 2 uses ratio index 2; lower slots use index 0 multiplied
        /// by 4 per tier step.
        /// </summary>
        private List<int> GetAvailableEnemies(int wave)
        {
            List<int> lstEnermies = new List<int>(4) { 0, 0, 0, 0 };
            if (wave == 0)
            {
                lstEnermies[0] = 10;
                return lstEnermies;
            }
            int hitFromWave = (int)(GetWaveTotalHit(wave));
            int waveHit = hitFromWave * 2;

            int tier4 = waveHit / TDEnermyTable.GetData(3).spawningHit;
            lstEnermies[3] = tier4;
            waveHit -= tier4 * TDEnermyTable.GetData(3).spawningHit;

            int tier3 = waveHit / TDEnermyTable.GetData(2).spawningHit;
            lstEnermies[2] = tier3 + tier4 * Define.ShapeOnScreenRatio[2];
            waveHit -= tier3 * TDEnermyTable.GetData(2).spawningHit;

            int tier2 = waveHit / TDEnermyTable.GetData(1).spawningHit;
            lstEnermies[1] = tier2 + tier3 * Define.ShapeOnScreenRatio[0] + tier4 * Define.ShapeOnScreenRatio[0] * 4;
            waveHit -= tier2 * TDEnermyTable.GetData(1).spawningHit;

            int tier1 = waveHit / TDEnermyTable.GetData(0).spawningHit;
            lstEnermies[0] = tier1 + tier2 * Define.ShapeOnScreenRatio[0] + tier3 * Define.ShapeOnScreenRatio[0] * 4 + tier4 * Define.ShapeOnScreenRatio[0] * 4 * 4;

            return lstEnermies;
        }

        
        /// <summary>
        /// Row 0's moveTime × 4 divided by the floored speed. Example: moveTime 5 at speed 0.5
        /// gives 40.
        /// </summary>
        public double GetWaveTotalHit(long wave)
        {
            double speed = GetAttSpeedAppliedByMinSpeed(wave);
            if (speed < m_MinSpeedSpawn)
            {
                speed = m_MinSpeedSpawn;
            }
            return TDEnermyTable.GetData(0).moveTime * 4 / speed;
        }
        /// <summary>
        /// Wave 0 gives 1. Up to the first milestone, damage is wave × damageFactor 0. In segment
        /// i, it is (wave − previous milestone) × factor i + the previous segment's
        /// lastOfIntervalDamValue. Example: milestones 10 and 20, factor 3 and last value 20 make
        /// wave 15 give (15 − 10) × 3 + 20 = 35. A wave past the last milestone matches no segment
        /// and yields 0.
        /// </summary>
        public long GetAttDamageValue(long wave)
        {
            long val = 0;
            if (wave == 0)
            {
                return 1;
            }
            if (wave <= TDTowerConfigTable.GetData(0).mileStone)
            {
                val = (long)(wave * TDTowerConfigTable.GetData(0).damageFactor);
            }
            else
            {
                for(int i = 1; i < TDTowerConfigTable.count; i++)
                {
                    if(wave <= TDTowerConfigTable.GetData(i).mileStone && wave > TDTowerConfigTable.GetData(i - 1).mileStone)
                    {
                        val = (long)((wave - TDTowerConfigTable.GetData(i - 1).mileStone)
                            * TDTowerConfigTable.GetData(i).damageFactor
                            + TDTowerConfigTable.GetData(i - 1).lastOfIntervalDamValue);
                        break;
                    }
                }
            }
            return val;
        }
        /// <summary>
        /// Floors the raw speed at m_MinAttSpeed, 0.1.
        /// </summary>
        public double GetAttSpeedAppliedByMinSpeed(long wave)
        {
            double speed = GetAttSpeedValue(wave);
            
            if (speed < m_MinAttSpeed)
            {
                speed = m_MinAttSpeed;
            }
            return speed;
        }
        /// <summary>
        /// Wave 1 gives 1. Up to the first milestone, speed is speedFactor 0 raised to (wave − 1);
        /// e.g. factor 0.9 at wave 3 gives 0.81. In segment i it is the previous
        /// lastOfIntervalSpeedValue × factor i raised to (wave − previous milestone). Past the last
        /// milestone it returns 0.
        /// </summary>
        public double GetAttSpeedValue(long wave)
        {
            if (wave == 1)
            {
                return 1;
            }
            double val = 0;
            if (wave <= TDTowerConfigTable.GetData(0).mileStone)
            {
                val = Mathf.Pow(TDTowerConfigTable.GetData(0).speedFactor, wave - 1);
            }
            else
            {
                for (int i = 1; i < TDTowerConfigTable.count; i++)
                {
                    if (wave <= TDTowerConfigTable.GetData(i).mileStone && wave > TDTowerConfigTable.GetData(i - 1).mileStone)
                    {
                        val = TDTowerConfigTable.GetData(i - 1).lastOfIntervalSpeedValue
                            * Mathf.Pow(TDTowerConfigTable.GetData(i).speedFactor, wave - TDTowerConfigTable.GetData(i - 1).mileStone);
                        break;
                    }
                }
            }
            return val;
        }

        #endregion
        /// <summary>
        /// x lies within 70% of the half-width on either side, e.g. −3.5 to 3.5 for a half-width of
        /// 5. y is 1 to 5 units above the half-height.
        /// </summary>
        public Vector2 GetRandomSpawnPos()
        {
            float posx = RandomHelper.Range(-m_MaxPosX * 0.7f, m_MaxPosX * 0.7f);
            return new Vector2(posx, m_MaxPosY + 1 + RandomHelper.Range(0f, 4f));
        }

        
        public void CreateBullect(Vector3 fromPos, EnermyBase enermy, float rotation, string name = "Bullect")
        {
            GameObject bullect = Ixberex.TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            bullect.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootEntity);
            bullect.transform.position = fromPos;
            bullect.transform.eulerAngles = new Vector3(0f, 0f, rotation);
            var bullectCircle = bullect.GetComponent<BullectBase>();
            // The bullet is taken from the pool by name, turned about z by rotation, and then
            // aimed at the enemy through Shoot.
            bullectCircle.Shoot(fromPos, enermy, 1);
        }

        public void CreateTouchBullect(Vector3 touchPos)
        {
            m_TouchCount++;
            // Counts 0 to 10 and wraps, e.g. 10 becomes 11 % 11 = 0. The count is sent even when
            // no target is found below.
            m_TouchCount = m_TouchCount % 11; //点击10次
            TSingleton<EventSystem>.S.Send(EventID.UpdateBullectCount, m_TouchCount);
            //找到范围内离我最近的敌人
            Collider2D[] targets = Physics2D.OverlapCircleAll(touchPos, 15f); //v取半径为15的范围
            EnermyBase target = null;
            float minDis = float.MaxValue;
            EnermyBase enemy;
            foreach (Collider2D collider in targets)
            {
                enemy = collider.GetComponent<EnermyBase>();
                if (enemy != null)
                {
                    // Squared distances are enough for comparison. The nearest enemy wins, and on
                    // a tie the first one found is kept.
                    float dist = (enemy.transform.position - touchPos).sqrMagnitude;
                    if (dist < minDis)
                    {
                        minDis = dist;
                        target = enemy;
                    }
                }
            }
            if (target == null)
            {
                return;
            }
            // The signed angle from up to the target direction, measured about z, becomes the
            // bullet's z rotation.
            float rotation = GameExtensions.AngleSigned(Vector3.up, target.transform.position - touchPos, new Vector3(0, 0, 1));
            CreateBullect(touchPos, target, rotation, "BullectTouch");
        }
    }
}
