/*
 * Binds a button to an upgrade handler: clicks go to ProcessClickAction, each price update
 * redraws, and drawing is done by the ButtonUpdater named in the handler's data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UpgradeButton : MonoBehaviour
    {
        public Button m_BtnAction;
        public Text m_TxtPrice;

        private BigIntUpgradeHandler m_Handler;
        private ButtonUpdater m_BtnUpdater;

        public void SetHandler(UpgradeHandler handler)
        {
            m_BtnAction.onClick.AddListener(ClickBtnUpgrade);
            // The cast throws if the handler is not a BigIntUpgradeHandler.
            m_Handler = (BigIntUpgradeHandler)handler;
            m_Handler.On_ActionUpdatePrice += OnUpdatePrice;
            m_BtnUpdater = ButtonUpdater.GetUpdater(handler.data.buttonUpdater);
            UpdateUI();
        }

        private void ClickBtnUpgrade()
        {
            m_Handler.ProcessClickAction();
        }

        private void OnUpdatePrice()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            m_BtnUpdater.UpdateButtonUI(this, m_Handler);
        }
    }
}
