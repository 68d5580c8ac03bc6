/*
 * Background dimming panel: on open its image alpha is reset to 0 and fades to 0.8 over 0.4
 * seconds; on close it fades back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixberex
{
    /// <summary>
    /// 遮罩基类
    /// </summary>
    public class MyMaskPanel : AbstractPanel
    {
        [SerializeField]
        private RawImage m_BgImage;

        //被打开
        protected override void OnOpen()
        {
            // Resetting alpha first makes every open fade in from transparent, wherever an earlier
            // fade stopped.
            m_BgImage.color = new Color(m_BgImage.color.r, m_BgImage.color.g, m_BgImage.color.b, 0);
            m_BgImage.DOFade(0.8f, 0.4f);
        }

        //被关闭
        protected override void OnClose()
        {
            m_BgImage.DOFade(0.0f, 0.4f);
        }
    }

}
