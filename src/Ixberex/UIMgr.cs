/*
 * Manages the UI panels: UIDataTable maps an id to a prefab path and panel class, UIMgr
 * instantiates that prefab under its UIRoot on first open and keeps the open panels in one ordered
 * list, and AbstractPanel supplies the hooks a panel runs on init, open and close. Each id has at
 * most one live panel; opening it again reuses it and moves it to the top of its layer, and Insert
 * keeps panels opened as top panels after the others. A panel can hold dependent panels, counted
 * across all owners, so a shared one closes with its last owner. Animated panels and floating
 * messages take their delays from the Timer singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Ids of the framework's own panels.
    /// </summary>
    public enum EngineUI
    {
        /// <summary>
        /// Members count up from 10000, so MsgBoxPanel is 10001 and ColorFadeTransition 10005;
        /// UIDataTable keys every panel by int, so a game id with one of these numbers would
        /// replace the framework entry.
        /// </summary>
        FloatMessagePanel = 10000,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
    }

    public enum BackKeyCodeResult
    {
        NOT_PROCESS,
        PROCESS_AND_BLOCK,
    }

    /// <summary>
    /// A registered panel: its id, class and prefab path. PREFIX_PATH turns the registered path
    /// into the full one.
    /// </summary>
    public class PanelData
    {
        /// <summary>
        /// Read on every fullPath access and shared by all panels: with "{0}" the full path equals
        /// path, and with "UI/{0}" the path "Login" becomes "UI/Login", also for panels registered
        /// before the change.
        /// </summary>
        public static string PREFIX_PATH = "{0}";

        public int uiID;
        public string name;
        public Type panelClass;
        public string path;
        public bool isSingleton;
        public int cacheCount;
        public bool isABMode;

        public string fullPath
        {
            get { return string.Format(PREFIX_PATH, path); }
        }
    }

    /// <summary>
    /// Path prefix of sub-pages.
    /// </summary>
    public class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }

    /// <summary>
    /// Registry of the panels by id.
    /// </summary>
    public static class UIDataTable
    {
        private static bool m_ABMode;
        private static Dictionary<int, PanelData> m_Panels = new Dictionary<int, PanelData>();

        public static void SetABMode(bool abMode)
        {
            m_ABMode = abMode;
        }

        /// <summary>
        /// Registering the same numeric id again replaces the earlier entry; the stored name is the
        /// enum member's ToString, which PanelName2UIID matches later.
        /// </summary>
        public static void AddPanelData<T>(T uiid, Type panelClass, string path, bool isSingleton = true, int cacheCount = 1) where T : IConvertible
        {
            PanelData data = new PanelData();
            data.uiID = uiid.ToInt32(null);
            data.name = uiid.ToString();
            data.panelClass = panelClass;
            data.path = path;
            data.isSingleton = isSingleton;
            data.cacheCount = cacheCount;
            // Copied when the panel is registered, so SetABMode affects only later AddPanelData
            // calls.
            data.isABMode = m_ABMode;
            m_Panels[data.uiID] = data;
        }

        public static PanelData Get(int uiID)
        {
            PanelData data;
            m_Panels.TryGetValue(uiID, out data);
            return data;
        }

        /// <summary>
        /// The id registered under a panel name, or -1.
        /// </summary>
        public static int PanelName2UIID(string name)
        {
            // A linear scan; if two ids share a name, the one returned follows Dictionary
            // enumeration order, which is not defined.
            foreach (PanelData data in m_Panels.Values)
            {
                if (data.name == name)
                {
                    return data.uiID;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Root object of the UI, with the camera that shows it.
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        public Camera uiCamera;
    }

    /// <summary>
    /// Opens, stacks and closes panels by id. A panel opens at once; panels opened with
    /// OpenTopPanel stay above the others. EngineEventID.OnPanelUpdate goes out on every change.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        /// <summary>
        /// Fallback classes for framework ids registered with no class; LoadPanel looks here only
        /// when PanelData.panelClass is null.
        /// </summary>
        private static readonly Dictionary<int, Type> m_FrameworkPanels = new Dictionary<int, Type>
        {
            { (int)EngineUI.MaskPanel, typeof(MyMaskPanel) },
            { (int)EngineUI.FloatMessagePanel, typeof(FloatMessagePanel) },
        };

        public UIRoot uiRoot;

        private ResLoader m_Loader;
        /// <summary>
        /// Open panels in stacking order, bottom first; FindTopPanel reads it from the end. Open
        /// never adds a second panel with an id already present.
        /// </summary>
        private List<AbstractPanel> m_Panels = new List<AbstractPanel>();

        /// <summary>
        /// Runs once, from S. A UIRoot assigned beforehand is kept; otherwise a root with its own
        /// camera is built under this object. LoadPanel reads the m_Loader set here.
        /// </summary>
        public override void OnSingletonInit()
        {
            m_Loader = ResLoader.Allocate("UIMgr");
            if (uiRoot == null)
            {
                GameObject root = new GameObject("UIRoot");
                root.transform.SetParent(transform, false);
                uiRoot = root.AddComponent<UIRoot>();
                GameObject cam = new GameObject("UICamera");
                cam.transform.SetParent(root.transform, false);
                uiRoot.uiCamera = cam.AddComponent<Camera>();
            }
        }

        public void OpenPanel<T>(T uiid, params object[] args) where T : IConvertible
        {
            Open(uiid.ToInt32(null), false, null, args);
        }

        public void OpenTopPanel<T>(T uiid, Action<AbstractPanel> callback, params object[] args) where T : IConvertible
        {
            Open(uiid.ToInt32(null), true, callback, args);
        }

        public void ClosePanelAsUIID<T>(T uiid) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiid);
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        public AbstractPanel FindPanel<T>(T uiid) where T : IConvertible
        {
            int id = uiid.ToInt32(null);
            // The first match is the only one, as each id is open at most once; null when the
            // panel is not open.
            return m_Panels.Find(p => p.uiID == id);
        }

        /// <summary>
        /// Id of the topmost open panel that is not in the black list, or -1.
        /// </summary>
        public int FindTopPanel<T>(T[] blackList) where T : IConvertible
        {
            // Walks from the top down: with [A, B, F] and a black list holding F's id, B's id is
            // returned; an empty list, or one fully black-listed, gives -1.
            for (int i = m_Panels.Count - 1; i >= 0; i--)
            {
                int id = m_Panels[i].uiID;
                if (Array.FindIndex(blackList, b => b.ToInt32(null) == id) < 0)
                {
                    return id;
                }
            }
            return -1;
        }

        /// <summary>
        /// A new panel is loaded, inserted and initialised; an open one is moved to the top of its
        /// layer and keeps the isTopPanel it first got. Both then get OpenPanel with args, the
        /// update event and the callback; a failed load returns with neither event nor callback.
        /// </summary>
        private void Open(int id, bool isTop, Action<AbstractPanel> callback, object[] args)
        {
            AbstractPanel panel = m_Panels.Find(p => p.uiID == id);
            if (panel == null)
            {
                panel = LoadPanel(id);
                if (panel == null)
                {
                    return;
                }
                // Insert reads isTopPanel, so it is set first; InitPanel follows Insert so that
                // OnUIInit already finds the panel in the list, which PlaceBelow needs for
                // dependents opened there.
                panel.isTopPanel = isTop;
                Insert(panel);
                panel.InitPanel(id);
            }
            else
            {
                m_Panels.Remove(panel);
                Insert(panel);
            }

            panel.gameObject.SetActive(true);
            panel.OpenPanel(args);
            SendPanelUpdate();
            if (callback != null)
            {
                callback(panel);
            }
        }

        /// <summary>
        /// With [A, B, T] and T a top panel, a new C lands before T, giving [A, B, C, T]; with no
        /// top panel it is appended.
        /// </summary>
        private void Insert(AbstractPanel panel)
        {
            if (panel.isTopPanel)
            {
                m_Panels.Add(panel);
                return;
            }
            int index = m_Panels.FindIndex(p => p.isTopPanel);
            m_Panels.Insert(index < 0 ? m_Panels.Count : index, panel);
        }

        /// <summary>
        /// Returns null after an error log when the id is unregistered, the prefab is missing or no
        /// matching panel component is found. The prefab stays cached in m_Loader under its full
        /// path, so opens after a close reuse it.
        /// </summary>
        private AbstractPanel LoadPanel(int id)
        {
            PanelData data = UIDataTable.Get(id);
            if (data == null)
            {
                Log.e("Panel not registered: " + id);
                return null;
            }
            GameObject prefab = m_Loader.LoadSync(data.fullPath) as GameObject;
            if (prefab == null)
            {
                Log.e("Panel prefab not found: " + data.fullPath);
                return null;
            }
            GameObject obj = Instantiate(prefab, uiRoot.transform, false);
            Type panelClass = data.panelClass;
            if (panelClass == null)
            {
                m_FrameworkPanels.TryGetValue(id, out panelClass);
            }
            // With no class from registration or the fallback table, any AbstractPanel component
            // on the object is taken.
            AbstractPanel panel = panelClass != null ? obj.GetComponent(panelClass) as AbstractPanel : obj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("Panel class not found: " + data.fullPath);
                Destroy(obj);
            }
            return panel;
        }

        /// <summary>
        /// Puts a panel just below another one, as a mask sits below its panel.
        /// </summary>
        internal void PlaceBelow(int id, AbstractPanel owner)
        {
            AbstractPanel panel = m_Panels.Find(p => p.uiID == id);
            // Does nothing, and sends no update, when either panel is not open.
            if (panel == null || !m_Panels.Contains(owner))
            {
                return;
            }
            m_Panels.Remove(panel);
            // IndexOf runs after the Remove: [M, X, O] becomes [X, O], and M goes in at 1, giving
            // [X, M, O].
            m_Panels.Insert(m_Panels.IndexOf(owner), panel);
            SendPanelUpdate();
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            // Remove fails for a panel already closed, so a second close, e.g. from a late timer,
            // does nothing. The panel is out of the list before its hooks run.
            if (!m_Panels.Remove(panel))
            {
                return;
            }
            panel.ClosePanel();
            // Destroy takes effect at the end of the frame, after OnClose, the closing of
            // dependents and BeforDestroy.
            Destroy(panel.gameObject);
            SendPanelUpdate();
        }

        private void SendPanelUpdate()
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnPanelUpdate);
        }
    }

    /// <summary>
    /// Base of every panel: OnUIInit once after it is made, OnPanelOpen (which runs OnOpen) on
    /// every open, OnClose and BeforDestroy when it is closed.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        private int m_UIID;
        private ResLoader m_SpriteLoader;
        /// <summary>
        /// Per panel: how many times this panel has opened each dependent id without closing it.
        /// </summary>
        private Dictionary<int, int> m_DependPanels = new Dictionary<int, int>();
        /// <summary>
        /// Shared by all panels: the open count of each dependent id across every owner. If A and B
        /// each open the mask, it is 2; A's close brings it to 1 and the mask stays, B's to 0 and
        /// the mask closes.
        /// </summary>
        private static Dictionary<int, int> m_DependCounts = new Dictionary<int, int>();

        internal bool isTopPanel;
        internal bool isClosed;

        public int uiID
        {
            get { return m_UIID; }
        }

        internal void InitPanel(int id)
        {
            m_UIID = id;
            // The sprite loader exists only from here on, so FindSprite before InitPanel, e.g.
            // from Awake during Instantiate, throws NullReferenceException.
            m_SpriteLoader = ResLoader.Allocate(GetType().Name);
            OnUIInit();
        }

        internal virtual void OpenPanel(object[] args)
        {
            OnPanelOpen(args);
        }

        internal void ClosePanel()
        {
            // Set before any hook, so pending AfterAnim callbacks of this panel are skipped.
            isClosed = true;
            OnClose();
            // Works on a copy because CloseDependPanel writes m_DependPanels; each id is released
            // as many times as this panel holds it.
            foreach (KeyValuePair<int, int> depend in new List<KeyValuePair<int, int>>(m_DependPanels))
            {
                for (int i = 0; i < depend.Value; i++)
                {
                    CloseDependPanel(depend.Key);
                }
            }
            BeforDestroy();
        }

        protected virtual void OnUIInit()
        {
        }

        /// <summary>
        /// Overrides must call base for OnOpen to run, as FloatMessagePanel does.
        /// </summary>
        protected virtual void OnPanelOpen(params object[] args)
        {
            OnOpen();
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void BeforDestroy()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NOT_PROCESS;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// Opens a panel that belongs to this one, such as the mask behind it. A shared panel
        /// stays open until every panel that opened it has closed it.
        /// </summary>
        public void OpenDependPanel<T>(T uiid) where T : IConvertible
        {
            int id = uiid.ToInt32(null);
            int count;
            m_DependPanels.TryGetValue(id, out count);
            // Both counts rise before the open; UIMgr reuses an already open panel with this id,
            // and PlaceBelow then moves it right under this panel.
            m_DependPanels[id] = count + 1;
            m_DependCounts.TryGetValue(id, out count);
            m_DependCounts[id] = count + 1;
            TMonoSingleton<UIMgr>.S.OpenPanel(id);
            TMonoSingleton<UIMgr>.S.PlaceBelow(id, this);
        }

        public void CloseDependPanel<T>(T uiid) where T : IConvertible
        {
            int id = uiid.ToInt32(null);
            int count;
            // Ignores ids this panel holds no count for; otherwise the shared count, raised
            // together with it, exists and is lowered too.
            if (!m_DependPanels.TryGetValue(id, out count) || count == 0)
            {
                return;
            }
            m_DependPanels[id] = count - 1;
            m_DependCounts[id] = m_DependCounts[id] - 1;
            if (m_DependCounts[id] == 0)
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(id);
            }
        }

        /// <summary>
        /// A sprite of the panel's own atlas, or of the shared one.
        /// </summary>
        public Sprite FindSprite(string spriteName, bool isShared = false)
        {
            // The atlas is named after the concrete class, so a LoginPanel looks in
            // "LoginPanelSpritesData".
            return m_SpriteLoader.FindSprite(isShared ? "SharedSpritesData" : GetType().Name + "SpritesData", spriteName);
        }
    }

    /// <summary>
    /// A panel with show and hide animations, and animated sub-elements.
    /// </summary>
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        private const float ANIM_TIME = 0.2f;

        /// <summary>
        /// OnPanelOpen and OnOpen run first, then OnPanelShowBegin, and OnPanelShowComplete after
        /// ANIM_TIME seconds of unscaled time.
        /// </summary>
        internal override void OpenPanel(object[] args)
        {
            base.OpenPanel(args);
            OnPanelShowBegin();
            AfterAnim(OnPanelShowComplete);
        }

        public void HideSelfWithAnim()
        {
            // Only runs the hide hooks; the panel stays open unless OnPanelHideComplete closes it.
            OnPanelHideBegin();
            AfterAnim(OnPanelHideComplete);
        }

        public void ShowSubElements(string elementName, UnityAction onComplete = null)
        {
            // The child shows at once; a missing name makes Find return null and this line throw.
            transform.Find(elementName).gameObject.SetActive(true);
            AfterAnim(() =>
            {
                if (onComplete != null) onComplete();
            });
        }

        public void HideSubElements(string elementName, UnityAction onComplete = null)
        {
            AfterAnim(() =>
            {
                // Here the child is looked up and hidden only after the delay.
                transform.Find(elementName).gameObject.SetActive(false);
                if (onComplete != null) onComplete();
            });
        }

        private void AfterAnim(Action action)
        {
            TMonoSingleton<Timer>.S.Post2Really(count =>
            {
                // this != null uses Unity's destroyed-object check; with isClosed it drops
                // callbacks of panels closed or destroyed within the delay, though the timer
                // itself is not cancelled.
                if (this != null && !isClosed)
                {
                    action();
                }
            }, ANIM_TIME);
        }

        protected virtual void OnPanelShowBegin()
        {
        }

        protected virtual void OnPanelShowComplete()
        {
        }

        protected virtual void OnPanelHideBegin()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }

    /// <summary>
    /// The panel of FloatMessage: shows one line for a while.
    /// </summary>
    public class FloatMessagePanel : AbstractPanel
    {
        private const float SHOW_TIME = 2f;

        [SerializeField]
        private Text m_MsgText;
        private int m_Timer;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Reopening while shown reuses this panel, so the text is replaced rather than
            // stacked.
            m_MsgText.text = args.Length > 0 ? args[0].ToString() : "";
            Log.i("[FloatMessage] " + m_MsgText.text);
            // Restarts the timer: messages at 0 s and 1.5 s close the panel at 3.5 s. m_Timer
            // starts at 0, which no timer id matches.
            TMonoSingleton<Timer>.S.Cancel(m_Timer);
            m_Timer = TMonoSingleton<Timer>.S.Post2Really(count => CloseSelfPanel(), SHOW_TIME);
        }
    }

    /// <summary>
    /// Short messages floating over the game.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            // Opened as a top panel so it stays after normal panels; the message arrives as
            // args[0].
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.FloatMessagePanel, null, msg);
        }
    }

    /// <summary>
    /// A scrolling list: the renderer fills one cell a data index.
    /// </summary>
    public class IUListView : MonoBehaviour
    {
        [SerializeField]
        private Transform m_CellRoot;
        [SerializeField]
        private GameObject m_CellPrefab;

        private Action<Transform, int> m_CellRenderer;
        private List<Transform> m_Cells = new List<Transform>();
        private float m_Position;

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public void SetDataCount(int count)
        {
            // Cells are only added, never destroyed; with 5 cells and count 3, cells 3 and 4 are
            // hidden and the renderer runs for 0 to 2.
            while (m_Cells.Count < count)
            {
                GameObject cell = Instantiate(m_CellPrefab, m_CellRoot, false);
                cell.name = m_Cells.Count.ToString();
                cell.SetActive(true);
                m_Cells.Add(cell.transform);
            }
            for (int i = 0; i < m_Cells.Count; i++)
            {
                m_Cells[i].gameObject.SetActive(i < count);
                // Every call refills all visible cells; with no renderer they are shown unfilled.
                if (i < count && m_CellRenderer != null)
                {
                    m_CellRenderer(m_Cells[i], i);
                }
            }
        }

        /// <summary>
        /// Scrolls to a normalized position, 1 being the top.
        /// </summary>
        public void MoveToTarget(float normalizedPos)
        {
            // Out-of-range values are clamped, e.g. 1.3 to 1 and -0.2 to 0.
            m_Position = Mathf.Clamp01(normalizedPos);
        }
    }

    /// <summary>
    /// Base of the cells of an IUListView.
    /// </summary>
    public class IUListItemView : MonoBehaviour
    {
    }
}
