/*
 * Shop panel with a grid list view of items. UI init allocates its resource loader once and wires
 * the close button and cell renderer. Opening also opens the mask panel as a dependency and
 * subscribes to purchase and back events. Both the close button and a matching back event play the
 * hide animation, and the panel closes itself only when that animation completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractAnimPanel
    {
        #region MyFields

        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Text m_TxtSubTitle;


        [SerializeField]
        private UGridListView m_ItemListView;

        private ResLoader m_Loader;
        #endregion

        #region MyMethod

        protected override void OnUIInit()
        {
            base.OnUIInit();
            if(m_Loader==null)
            {
                m_Loader = ResLoader.Allocate("ShopLoader", null);
            }
            m_BtnClose.onClick.AddListener(CloseSelf);
            m_ItemListView.SetCellRenderer(OnCellRenderer);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel(EngineUI.MaskPanel, -1);
            RegisterEvent<EventID>(EventID.OnItemPurchased, OnItemPurchased);
            RegisterEvent<EventID>(EventID.OnManagedBack, OnBack);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing after the hide completes lets the hide animation play before the panel is
            // removed.
            CloseSelfPanel();
        }

        private void OnCellRenderer(Transform root, int index)
        {

        }

        /// <summary>
        /// param[0] carries a UI id, and only an id equal to this panel's uiID hides it, so back
        /// events for other panels are ignored.
        /// </summary>
        private void OnBack(int key, params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                int uiId = int.Parse(param[0].ToString());
                if (uiId == uiID)
                {
                    HideSelfWithAnim();
                }
            }
        }

        private void CloseSelf()
        {
            // Plays the cancel sound from the const table, with an empty-string default, before
            // hiding.
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_CANCEL, string.Empty), false, null, -1);
            HideSelfWithAnim();
        }

        private void OnItemPurchased(int key, params object[] param)
        {
        }

        #endregion
    }
}
