/*
 * Guide step that tweens a vertical ScrollRect to a set value over 0.5 seconds. SetParam takes a
 * node finder and, optionally, the target value as text; without it the value stays 0. OnStart
 * returns quietly if the found node is not a RectTransform or has no ScrollRect. The step does not
 * finish itself here.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
namespace SydaTia.Game
{
    /// <summary>
    /// 滚动页面，将ScrollRect滚动到指定值
    /// </summary>
    public class ScrollMoveCommand : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder;
        private float m_Val;


        public override void SetParam(object[] pv)
        {
            if (pv != null && pv.Length > 0)
            {
                m_Finder = pv[0] as IUINodeFinder;
                if (pv.Length > 1)
                {
                    m_Val = Helper.String2Float(pv[1].ToString());
                }
            }
        }

        protected override void OnStart()
        {
            RectTransform node = m_Finder.FindNode() as RectTransform;
            if (node == null)
            {
                return;
            }

            var scroll = node.GetComponent<ScrollRect>();

            if(scroll == null)
            {
                return;
            }

            DoTweenExtend.DoScrollVertical(scroll, m_Val, 0.5f);

        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
