/*
 * Wires the close button to the base panel's HideSelfWithAnim, and calls CloseSelfPanel once the
 * base reports the hide complete.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SignPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
