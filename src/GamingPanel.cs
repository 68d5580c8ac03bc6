/*
 * Drives the in-game HUD. On UI init it binds each PlaneItem to a tower data entry, initializes
 * the tap energy row and gives SpawnMgr the scene-space position of the coin icon. On open it
 * subscribes to the coin and wave-HP events and calls both handlers once, so the texts and slider
 * are filled before any event arrives.
 */
using DG.Tweening;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class GamingPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_ImgCoin;
        [SerializeField]
        private Text m_TxtCoin;

        [SerializeField]
        private TapProcessController m_TapProcessCon;

        [SerializeField]
        private List<PlaneItem> m_LstTowers;

        [SerializeField]
        private Transform m_TransPlaneParent;

        [SerializeField]
        private GameObject m_PlanePrefab;

        [SerializeField]
        private Slider m_SliderWaveHp;

        [SerializeField]
        private Text m_TxtWaveCurrent;
        [SerializeField]
        private Text m_TxtWaveNext;


        protected override void OnUIInit()
        {
            base.OnUIInit();
            InitPlaneItem();
            m_TapProcessCon.Init(this);
            SetFlyCoinTargetPos();
        }

        private void SetFlyCoinTargetPos()
        {
            // The coin icon sits in UI camera space, so it is converted to gameplay camera space
            // before SpawnMgr uses it as the target for flying coins.
            Vector3 targetPos = GameExtensions.UIPosToScenePos(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, m_ImgCoin.transform.position);
            SpawnMgr.S.SetFlyCoinTargetPos(targetPos);
        }

        private void InitPlaneItem()
        {
            var lstData = DataClassHandler<GameData>.data.lstTowerData;
            // The bound is the tower data count, so m_LstTowers needs at least that many entries
            // or indexing throws; any extra items stay uninitialized.
            for (int i = 0; i < lstData.Count; i++)
            {
                m_LstTowers[i].Init(this, lstData[i]);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // 关注金币的数量变化
            RegisterEvent<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            RegisterEvent<EventID>(EventID.UpdateWaveHp, OnUpdateWaveHp);

            // The key argument is ignored by both handlers, so passing 0 just forces an initial
            // refresh.
            OnCoinsAdd(0);
            OnUpdateWaveHp(0);
        }

        private void OnCoinsAdd(int key, params object[] para)
        {
            // The coin total is shortened by BigIntToShortHelper, with "\n" passed as the
            // separator between number and suffix.
            m_TxtCoin.text = BigIntToShortHelper.BigToShortString(PlayerInfoMgr.playerCoins, "\n", BigIntToShortHelper.ShortType.ShortLine);
        }

        private void OnUpdateWaveHp(int key, params object[] para)
        {
            m_SliderWaveHp.value = (float)SpawnMgr.S.CurrentWaveHpPer;
            m_TxtWaveCurrent.text = DataClassHandler<GameData>.data.wave.ToString();
            // The next-wave label is always the current wave plus one, so wave 7 shows 7 and 8.
            m_TxtWaveNext.text = (DataClassHandler<GameData>.data.wave + 1).ToString();
        }
    }
}
