/*
 * Handles game start-up and a few managers built around the saved GameData. At singleton init,
 * GameplayMgr creates two root transforms. In Start it loads the save, starts enemy and cloud
 * spawning, opens the world UI and then the gaming panel, checks the daily sign, starts guide
 * tracking and marks play as running. Each frame it turns Escape into an OnManagedBack event that
 * carries the top panel id. LevelMgr advances and saves the wave, PrestigesMgr derives difficulty
 * from prestiges, and GameCamMgr reports the camera's world size.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        public Transform trsRootEntity;
        public Transform trsRootTower;
        public bool isPlaying;

        private ResLoader m_ResLoader;

        /// <summary>
        /// Created lazily on first access, with no completion listener.
        /// </summary>
        public ResLoader ResLoader => m_ResLoader ??= ResLoader.Allocate("GameplayMgr", null);

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            // These roots exist only once S has initialised the singleton; PlaceEffect reads S
            // before parenting, so effects always have a root.
            trsRootEntity = new GameObject("RootEntity").transform;
            trsRootTower = new GameObject("RootTower").transform;
        }

        private void Start()
        {
            GameData data = DataClassHandler<GameData>.data;
            gameObject.AddComponent<CommonResModule>();
            SpawnMgr.S.StartCreateEnermy();
            SpawnMgr.S.StartCreateCloud();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldUIPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
            data.signData.CheckPassDay();
            TSingleton<GuideMgr>.S.StartGuideTrack();
            isPlaying = true;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Sends -1 when no panel is open, as topPanelID defines.
                TSingleton<EventSystem>.S.Send(EventID.OnManagedBack, TMonoSingleton<UIMgr>.S.topPanelID);
            }
        }

        private void OnApplicationQuit()
        {
            DataClassHandler<GameData>.Save();
        }
    }

    public class GameCamMgr : TMonoSingleton<GameCamMgr>
    {
        private Camera m_Camera;

        public Camera gameplayCamera
        {
            get
            {
                if (m_Camera == null)
                {
                    m_Camera = Camera.main;
                }
                return m_Camera;
            }
        }

        /// <summary>
        /// An orthographic size is half the view height, so size 8 gives 16 units; the width is
        /// that height times the aspect.
        /// </summary>
        public float ScreenHeight => 2 * gameplayCamera.orthographicSize;

        public float ScreenWidth => ScreenHeight * gameplayCamera.aspect;
    }

    public class LevelMgr : TSingleton<LevelMgr>
    {
        public void LevelComplete()
        {
            GameData data = DataClassHandler<GameData>.data;
            data.wave++;
            // Marked dirty before Save, which clears the flag again once the file is written.
            data.SetDataDirty();
            DataClassHandler<GameData>.Save();
            SpawnMgr.S.StartCreateEnermy();
        }
    }

    public class PrestigesMgr : TSingleton<PrestigesMgr>
    {
        public int GetDifficultyFactor()
        {
            // With no prestiges the factor is 1, and each prestige adds 1.
            return 1 + DataClassHandler<GameData>.data.prestiges;
        }
    }
}
