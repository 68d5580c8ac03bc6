/*
 * Overlays that follow gameplay objects: a life indicator, a tutorial hand guide and a touch
 * control circle. WorldUIPanel stores itself in the static S on UI init, so that field is set only
 * after the panel is initialized. The ball life and guide show only while GameplayMgr reports
 * playing. The circle is placed at the touch point and faded in, and when it is hidden the
 * distance from that point to the release point decides the return value.
 */
using DG.Tweening;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Life indicator that starts at zero scale, pops up to full size with the active life icons,
    /// and shrinks away again.
    /// </summary>
    public class BallLifeHandler : WorldUIBindPos
    {
        [SerializeField]
        private List<GameObject> m_ObjLifes;

        private void Awake()
        {
            transform.localScale = Vector3.zero;
        }

        public void Show(int count)
        {
            for (int i = 0; i < m_ObjLifes.Count; i++)
            {
                // With five icons and count 3, the first three are shown and the last two hidden.
                if (i < count)
                {
                    m_ObjLifes[i].SetActive(true);
                }
                else
                {
                    m_ObjLifes[i].SetActive(false);
                }
            }
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        public void Hide(bool instant = false)
        {
            if (instant)
            {
                // Instant hiding sets the scale directly instead of tweening it over 0.3 seconds.
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
            }
        }
    }

    public class GuideHandler : WorldUIBindPos
    {
        [SerializeField]
        private ImageFrameAnim m_Hand;
        [SerializeField]
        private Image m_HandImg;
        [SerializeField]
        private Image m_Point;
        [SerializeField]
        private Image m_Line;

        private Vector3 m_InitPos;

        private void Awake()
        {
            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }

        public void Show()
        {
            // Showing again first stops the running loop and puts the hand back at rest.
            if (m_Hand.gameObject.activeSelf)
            {
                Hide();
            }
            m_Hand.gameObject.SetActive(true);
            // The position recorded here is the one Hide restores.
            m_InitPos = m_Hand.transform.localPosition;
            m_Hand.Play(false);
            m_Point.gameObject.SetActive(true);
            m_Line.gameObject.SetActive(true);
            // A loop count of -1 repeats the one-second downward move until Hide kills it.
            m_Hand.transform.DOLocalMoveY(-200f, 1f).SetLoops(-1, LoopType.Restart);
        }

        public void Hide()
        {
            // The loop is killed before the reset, or the tween would keep moving the hand.
            m_Hand.transform.DOKill();
            m_Hand.transform.localPosition = m_InitPos;
            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }

        private void OnHandClick(bool rev)
        {
        }
    }

    public class WorldUIPanel : AbstractPanel
    {
        public static WorldUIPanel S;
        [SerializeField]
        private BallLifeHandler m_HandlerLife;

        [SerializeField]
        private GuideHandler m_HandlerGuide;

        [SerializeField]
        private Image m_ImgCircle;
        [SerializeField]
        private Text m_TxtCancel;

        private Vector2 m_LastTouchPos;

        protected override void OnUIInit()
        {
            S = this;
        }

        protected override void OnOpen()
        {
        }

        public void SetBallLife(Transform target, int count)
        {
            if (!TMonoSingleton<GameplayMgr>.S.isPlaying)
            {
                return;
            }
            // The position is set before Show so the indicator appears at the target.
            m_HandlerLife.followPosition = target.position;
            m_HandlerLife.Show(count);
        }

        public void HideBallLife(bool instant)
        {
            m_HandlerLife.Hide(instant);
        }

        public void SetGuide(Transform target = null)
        {
            if (!TMonoSingleton<GameplayMgr>.S.isPlaying)
            {
                return;
            }
            if (target != null)
            {
                m_HandlerGuide.followPosition = target.position;
            }
            else
            {
                // Without a target, the guide is placed at a fixed local position instead.
                m_HandlerGuide.transform.localPosition = new Vector3(46f, -197f);
            }
            m_HandlerGuide.Show();
        }

        public void HideGuide()
        {
            m_HandlerGuide.Hide();
        }

        public void SetCtrlCircle(Vector2 pos)
        {
            // The touch point is kept so HideCtrlCircle can measure from it.
            m_LastTouchPos = pos;
            GameExtensions.ScreenPosition2UIPosition(TMonoSingleton<GameCamMgr>.S.gameplayCamera,
            TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, pos, m_ImgCircle.transform);
            m_ImgCircle.DOFade(1f, 0.2f);
            m_TxtCancel.DOFade(1f, 0.2f);
        }

        public bool HideCtrlCircle(Vector2 pos)
        {
            m_ImgCircle.DOFade(0f, 0.2f);
            m_TxtCancel.DOFade(0f, 0.2f);

            float cancelValue = Vector3.Distance(m_LastTouchPos, pos);
            // The caller gets true only when the release point lies farther than CTRL_EXIT_RANGE
            // from the start point.
            return cancelValue > Define.CTRL_EXIT_RANGE;
        }
    }

}
