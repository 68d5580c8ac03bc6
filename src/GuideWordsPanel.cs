/*
 * Shows a guide one page at a time. Opening can start at the page given in args[0], parsed as an
 * int, and it records LOTTERY_GUIDE as 1 in PlayerPrefs. Each tap on the current page's OK button
 * or on the mask advances one page, and a tap on the last page hides the panel with its animation,
 * after which it closes itself.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One guide page; the panel uses only its OK button.
    /// </summary>
    public class GuideWordItem:MonoBehaviour
    {
        public Button buttonOk;
        public void OnShow()
        {
        }
    }
	public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField]
        private List<GuideWordItem> m_ObjGuides;

        [SerializeField]
        private Button m_BtnCloseMask;

        private int m_GuideId;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_GuideId = 0;
            m_BtnCloseMask.onClick.AddListener(OnClickGuide);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                m_GuideId = int.Parse(args[0].ToString());
            }
            ShowGuide();
            PlayerPrefs.SetInt(Define.LOTTERY_GUIDE, 1);
        }

        private void OnClickGuide()
        {
            // With three pages, taps on pages 0 and 1 advance, and a tap on page 2 closes.
            if (m_GuideId < m_ObjGuides.Count - 1)
            {
                m_GuideId += 1;
                ShowGuide();
            }
            else
            {
                OnClickClose();
            }
        }

        private void OnClickClose()
        {
            HideSelfWithAnim();
        }

        private void ShowGuide()
        {
            // Clearing listeners before adding keeps a single handler on the button even when a
            // page is shown again, so one tap advances only one page.
            m_ObjGuides[m_GuideId].buttonOk.onClick.RemoveAllListeners();
            m_ObjGuides[m_GuideId].buttonOk.onClick.AddListener(OnClickGuide);
            for (int i = 0; i < m_ObjGuides.Count; i++)
            {
                // Exactly the current page is active and all others are hidden.
                m_ObjGuides[i].gameObject.SetActive(i == m_GuideId);
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
