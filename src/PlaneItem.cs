/*
 * Runs one tower slot in the HUD. Init, called by GamingPanel, wires the icon and skill buttons,
 * subscribes to plane rotation events, creates the tower at the scene point under this slot's
 * plane, and gives the tower data's "TowerPower" and "TowerSpeed" handlers to the two upgrade
 * buttons. Rotation events are filtered by tower index, and the subscription is removed in
 * OnDestroy.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PlaneItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgPlaneIcon;
        [SerializeField]
        private Button m_BtnPlaneIcon;
        [SerializeField]
        private Transform m_PlaneTrans;
        [SerializeField]
        private UpgradeButton m_BtnPower;
        [SerializeField]
        private UpgradeButton m_BtnSpeed;
        [SerializeField]
        private Button m_BtnSkill;

        private GamingPanel m_Panel;
        private TowerData m_Data;

        private int icon_id = 0;
        public void Init(GamingPanel panel, TowerData data)
        {
            m_BtnPlaneIcon.onClick.AddListener(ChangePlaneIcon);
            m_BtnSkill.onClick.AddListener(UseSkill);
            EventSystem.S.Register<EventID>(EventID.UpdatePlaneRotation, UpdatePlaneRotation);
            // The slot's plane is a UI element, so its position is converted to gameplay camera
            // space for the tower it creates.
            Vector3 initPos = GameExtensions.UIPosToScenePos(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, m_PlaneTrans.position);
            TMonoSingleton<TowerMgr>.S.CreateTower(data, initPos);
            m_Panel = panel;
            m_Data = data;
            m_BtnPower.SetHandler(m_Data.GetHandlerByKey("TowerPower"));
            m_BtnSpeed.SetHandler(m_Data.GetHandlerByKey("TowerSpeed"));
            m_BtnSkill.onClick.AddListener(OnClickSkillBtn);
        }

        private void OnClickSkillBtn()
        {
        }

        private void OnDestroy()
        {
            EventSystem.S.UnRegister<EventID>(EventID.UpdatePlaneRotation, UpdatePlaneRotation);
        }

        private void UpdatePlaneRotation(int key, params object[] para)
        {
            // para[0] is the tower index and para[1] the z angle, both parsed from their string
            // form.
            int towerId = int.Parse(para[0].ToString());
            float zAxis = float.Parse(para[1].ToString());
            if(towerId == m_Data.m_Index)
            {
                // Killing the running tween first lets a new rotation replace the old one over 0.3
                // seconds instead of competing with it.
                m_PlaneTrans.DOKill();
                m_PlaneTrans.DORotate(new Vector3(0, 0, zAxis), 0.3f, RotateMode.Fast);
            }
        }


        

        private void ChangePlaneIcon()
        {
            // The icon cycles with zero-padded names: icon_id 0 loads plane_01 and 9 loads
            // plane_10, after which icon_id wraps to 0.
            m_ImgPlaneIcon.sprite = m_Panel.FindSprite(string.Format("plane_{0:D2}", icon_id + 1), true);
            m_ImgPlaneIcon.SetNativeSize();
            icon_id += 1;
            icon_id %= 10;
        }
        private void UseSkill()
        {
            TMonoSingleton<TowerMgr>.S.UseSkillByTowerId(m_Data.m_Index);
        }
    }
}
