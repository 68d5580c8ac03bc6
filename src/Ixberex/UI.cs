/*
 * Manages UI panels under one UIRoot that has its own orthographic camera. UIMgr keeps open panels
 * in a list whose order sets sibling order, so the last entry draws on top and supplies
 * topPanelID. OpenPanel instantiates a prefab named after the UI id on first open, calls Init
 * once, and calls Open on every call; ClosePanel closes and destroys the panel. Events and
 * dependent panels registered through AbstractPanel are unregistered and closed together with it.
 * The file also holds small components for frame animation, following world positions, grid cells
 * and scroll tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public enum EngineUI
    {
        MaskPanel = 1000,
    }

    public class UIRoot : MonoBehaviour
    {
        public Camera uiCamera;
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private List<AbstractPanel> m_Panels = new List<AbstractPanel>();

        public UIRoot uiRoot { get; private set; }

        public int topPanelID
        {
            // Gives -1 when no panel is open.
            get { return m_Panels.Count > 0 ? m_Panels[m_Panels.Count - 1].uiID : -1; }
        }

        public override void OnSingletonInit()
        {
            uiRoot = new GameObject("UIRoot").AddComponent<UIRoot>();
            GameObject camera = new GameObject("UICamera");
            camera.transform.SetParent(uiRoot.transform, false);
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            uiRoot.uiCamera = camera.AddComponent<Camera>();
            uiRoot.uiCamera.orthographic = true;
            // Half the screen height makes one world unit one pixel; a 1920-pixel screen gives
            // size 960.
            uiRoot.uiCamera.orthographicSize = Screen.height / 2f;
        }

        public AbstractPanel OpenPanel<T>(T uiID, params object[] args)
        {
            AbstractPanel panel = FindPanel(uiID);
            if (panel == null)
            {
                // The resource name and the object name are both the id's text, for example
                // "GamingPanel". FindPanel matches on that name, which is how later opens find
                // this panel.
                GameObject obj = Instantiate(TSingleton<ResHolder>.S.loader.LoadSync(uiID.ToString()) as GameObject, uiRoot.transform);
                obj.name = uiID.ToString();
                panel = obj.GetComponent<AbstractPanel>();
                panel.uiID = Convert.ToInt32(uiID);
                m_Panels.Add(panel);
                // Sibling order is fixed before Init, so the panel is already in place when its
                // init code runs.
                SortSiblings();
                panel.Init();
            }
            // Open runs on every call, even for a panel that is already open, and forwards the
            // args to OnPanelOpen.
            panel.Open(args);
            return panel;
        }

        public AbstractPanel OpenTopPanel<T>(T uiID, params object[] args)
        {
            AbstractPanel panel = FindPanel(uiID);
            if (panel != null)
            {
                // An already open panel moves to the end of the list, so it becomes the top panel.
                m_Panels.Remove(panel);
                m_Panels.Add(panel);
                SortSiblings();
            }
            return OpenPanel(uiID, args);
        }

        public AbstractPanel FindPanel<T>(T uiID)
        {
            // This linear search by name accepts an enum or a plain string, as UINodeFinder
            // passes.
            return m_Panels.Find(panel => panel.name == uiID.ToString());
        }

        public void ClosePanel(AbstractPanel panel)
        {
            // A panel not in the list is ignored, so closing it again, directly or through a
            // dependency, does nothing.
            if (!m_Panels.Remove(panel))
            {
                return;
            }
            panel.Close();
            Destroy(panel.gameObject);
        }

        internal void PlacePanel(AbstractPanel panel, AbstractPanel anchor, int offset)
        {
            m_Panels.Remove(panel);
            // An offset of 0 places the panel just above the anchor, and -1 places it just below,
            // because the anchor shifts up one slot.
            m_Panels.Insert(m_Panels.IndexOf(anchor) + 1 + offset, panel);
            SortSiblings();
        }

        private void SortSiblings()
        {
            foreach (AbstractPanel panel in m_Panels)
            {
                // Calling SetAsLastSibling in list order makes the hierarchy order match the list.
                panel.transform.SetAsLastSibling();
            }
        }
    }

    public abstract class AbstractPanel : MonoBehaviour
    {
        public int uiID;

        /// <summary>
        /// Kept so Close can unregister exactly the handlers this panel registered.
        /// </summary>
        private List<KeyValuePair<int, Run>> m_Events = new List<KeyValuePair<int, Run>>();
        private List<AbstractPanel> m_DependPanels = new List<AbstractPanel>();

        internal void Init()
        {
            OnUIInit();
        }

        internal void Open(object[] args)
        {
            OnOpen();
            OnPanelOpen(args);
        }

        internal void Close()
        {
            // OnClose runs while this panel's events are still registered and its dependents are
            // still open.
            OnClose();
            foreach (KeyValuePair<int, Run> pair in m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister(pair.Key, pair.Value);
            }
            m_Events.Clear();
            foreach (AbstractPanel panel in m_DependPanels)
            {
                TMonoSingleton<UIMgr>.S.ClosePanel(panel);
            }
            m_DependPanels.Clear();
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        protected void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        protected void OpenDependPanel<T>(T uiID, int siblingOffset)
        {
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(uiID);
            // A dependent that is already open is not reopened as new; it is moved relative to
            // this panel.
            TMonoSingleton<UIMgr>.S.PlacePanel(panel, this, siblingOffset);
            if (!m_DependPanels.Contains(panel))
            {
                m_DependPanels.Add(panel);
            }
        }

        protected void RegisterEvent<T>(T key, Run fun)
        {
            TSingleton<EventSystem>.S.Register(key, fun);
            // Stored as the same int key EventSystem uses, so UnRegister finds it.
            m_Events.Add(new KeyValuePair<int, Run>(Convert.ToInt32(key), fun));
        }

        public Sprite FindSprite(string name, bool global)
        {
            return TSingleton<ResHolder>.S.loader.LoadSync(name) as Sprite;
        }
    }

    public abstract class AbstractAnimPanel : AbstractPanel
    {
        protected override void OnPanelOpen(params object[] args)
        {
            // The panel opens by scaling from 0.8 to full size over 0.2 seconds with DOTween.
            transform.localScale = Vector3.one * 0.8f;
            transform.DOScale(Vector3.one, 0.2f);
        }

        protected void HideSelfWithAnim()
        {
            // Shrinks the panel to 0.8 over 0.15 seconds and then calls OnPanelHideComplete; the
            // panel itself stays open.
            transform.DOScale(Vector3.one * 0.8f, 0.15f).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }

    public class UGridListView : MonoBehaviour
    {
        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // Renders only the existing children, indexed by child order.
                renderer(transform.GetChild(i), i);
            }
        }
    }

    public class ImageFrameAnim : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] m_Sprites = new Sprite[0];
        [SerializeField]
        private float m_Interval = 0.1f;

        private bool m_Playing;
        private bool m_Once;
        private int m_Index;
        private float m_Time;

        public void Play(bool once)
        {
            m_Once = once;
            m_Index = 0;
            m_Time = 0f;
            // An empty sprite array leaves the animation stopped.
            m_Playing = m_Sprites.Length > 0;
            if (m_Playing)
            {
                GetComponent<Image>().sprite = m_Sprites[0];
            }
        }

        private void Update()
        {
            if (!m_Playing)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time < m_Interval)
            {
                return;
            }
            // Subtracting the interval keeps the leftover time, and each Update advances at most
            // one frame.
            m_Time -= m_Interval;
            m_Index++;
            // With 3 sprites, a once animation shows 0, 1, 2 and stops on the last; a looping one
            // wraps back to 0.
            if (m_Index == m_Sprites.Length)
            {
                if (m_Once)
                {
                    m_Playing = false;
                    return;
                }
                m_Index = 0;
            }
            GetComponent<Image>().sprite = m_Sprites[m_Index];
        }
    }

    public class WorldUIBindPos : MonoBehaviour
    {
        public Vector3 followPosition;

        private void LateUpdate()
        {
            // The world position goes to the screen through the main camera, then into the UI
            // world through the UI camera, keeping this object's own z.
            Vector3 screen = Camera.main.WorldToScreenPoint(followPosition);
            Vector3 pos = TMonoSingleton<UIMgr>.S.uiRoot.uiCamera.ScreenToWorldPoint(screen);
            pos.z = transform.position.z;
            transform.position = pos;
        }
    }

    public static class DoTweenExtend
    {
        public static void DoScrollVertical(ScrollRect scroll, float end, float duration)
        {
            // Tweens the vertical normalized position, where 1 is the top of the ScrollRect and 0
            // the bottom.
            DOTween.To(() => scroll.verticalNormalizedPosition, value => scroll.verticalNormalizedPosition = value, end, duration);
        }
    }
}
