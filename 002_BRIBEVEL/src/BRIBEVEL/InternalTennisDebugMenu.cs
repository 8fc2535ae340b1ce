/*
 * An in-game debug overlay drawn with Unity's immediate-mode GUI, with tabs for grouped action
 * buttons, a captured log, custom layout callbacks and a close entry. Each instance adds itself to
 * a static list in Awake, and the static Register and Unregister methods fan every call out to
 * each menu in that list. Update asks the assigned invisible button whether to toggle the overlay,
 * and Show and Hide flip the enable flag while disabling or re-enabling every EventSystem found.
 * Log messages feed both a capped on-screen list and a one-line console that clears five seconds
 * after the latest message. A coroutine refreshes an FPS readout every half second, drawn whenever
 * a PlayerPrefs key exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRIBEVEL {

    public class InternalTennisDebugMenu : MonoBehaviour {
        #pragma warning disable
        /// <summary>
        /// Gates all drawing in OnGUI except the FPS label. It is serialized, so it can also be set
        /// in the Inspector.
        /// </summary>
        [SerializeField] private bool _enable;
        #pragma warning restore

        /// <summary>
        /// The tab index is read by the switch in OnGUI, so this order matters: 0 draws buttons, 1
        /// the log, 2 custom layouts, and 3 hides the menu.
        /// </summary>
        private string[] selStrings = { "Buttons", "Log", "Menu", "Close" };
        /// <summary>
        /// Holds only the most recent log condition, shown above every tab except Log until
        /// ClearLog empties it.
        /// </summary>
        private string consoleOutput = string.Empty;

        /// <summary>
        /// Write-only, and Update calls it every frame, so it has to be assigned before the first
        /// Update.
        /// </summary>
        public DebugInvisibleButton InvisibleButton { set { invisibleButton = value; } }

        private bool _autoScrollLog = true;
        private DebugInvisibleButton invisibleButton;
        private float inchesToPixels;
        /// <summary>
        /// Built lazily inside OnGUI from GUI.skin. Font size and fixed height are set once at
        /// creation, so a later dpi change does not resize them; only boxStyle is resized every
        /// frame.
        /// </summary>
        private GUIStyle boxStyle, buttonStyle, labelStyle, toggleStyle;

        /// <summary>
        /// Capped at 500 entries, with the oldest dropped first.
        /// </summary>
        private List<ScreenLog> _screenLog = new List<ScreenLog>();
        /// <summary>
        /// Keyed by group name, so registering the same group again replaces its callback.
        /// </summary>
        private Dictionary<string, Action> _attachments = new Dictionary<string, Action>();
        private Dictionary<string, ButtonGroup> _buttons = new Dictionary<string, ButtonGroup>();

        private string _fpsText;
        private int _selectedTab;
        private Vector2 _logScrollPos;
        private Vector2 menusScrollViewPosition;

        /// <summary>
        /// visible is toggled by the group's header button in DrawMenu and starts false, so groups
        /// start collapsed. A merge builds a new group, which collapses it again.
        /// </summary>
        private class ButtonGroup {
            public Dictionary<string, Action> buttons;
            public int columns;
            public bool visible;

            public ButtonGroup(Dictionary<string, Action> buttons, int columns) {
                this.buttons = buttons;
                this.columns = columns;
            }
        }

        /// <summary>
        /// Registration reaches only menus already added here, so a menu that wakes later misses
        /// earlier registrations.
        /// </summary>
        public static List<InternalTennisDebugMenu> _debugMenus = new List<InternalTennisDebugMenu>();

        public static void AddDebugMenu(InternalTennisDebugMenu debugMenu) {
            _debugMenus.Add(debugMenu);
        }

        public static void RegisterDebugLayout(string group, Action GUIAttachment) {
            foreach (InternalTennisDebugMenu menu in _debugMenus) {
                menu.RegisterDebugLayoutImpl(group, GUIAttachment);
            }
        }

        public static void UnregisterDebugLayout(string group) {
            foreach (InternalTennisDebugMenu menu in _debugMenus) {
                menu.UnregisterDebugLayoutImpl(group);
            }
        }

        public static void RegisterDebugButton(string group, Dictionary<string, Action> buttons, int columns = 1) {
            foreach (InternalTennisDebugMenu menu in _debugMenus) {
                menu.RegisterDebugButtonImpl(group, buttons, columns);
            }
        }

        public static void UnregisterDebugButton(string group) {
            foreach (InternalTennisDebugMenu menu in _debugMenus) {
                menu.UnregisterDebugButtonImpl(group);
            }
        }

        /// <summary>
        /// The FPS flag is static and stored in PlayerPrefs, so toggling through the first menu is
        /// enough. With no menus registered, nothing changes.
        /// </summary>
        public static void ToogleFSP() {
            foreach (InternalTennisDebugMenu menu in _debugMenus) {
                menu.ToggleFPSImpl();
                break;
            }
        }

        // Impl

        public void RegisterDebugLayoutImpl(string group, Action GUIAttachment) {
            _attachments[group] = GUIAttachment;
        }

        public void UnregisterDebugLayoutImpl(string group) {
            _attachments.Remove(group);
        }

        /// <summary>
        /// On first registration the caller's dictionary is stored as is. Example of a merge: group
        /// A holds {x, y} with 1 column; registering {y, z} with 3 columns yields {x, y, z}, where
        /// y takes the new action, and 3 columns.
        /// </summary>
        public void RegisterDebugButtonImpl(string group, Dictionary<string, Action> buttons, int columns = 1) {
            if (!_buttons.ContainsKey(group)) {
                _buttons[group] = new ButtonGroup(buttons, columns);
            } else {
                ButtonGroup buttonGroup = _buttons[group];
                // A button re-registered with an existing name keeps its place and takes the newest
                // action. The merged group keeps the larger column count.
                _buttons[group] = new ButtonGroup(buttonGroup.buttons.Concat(buttons).GroupBy(kvp => kvp.Key).ToDictionary(g => g.Key, g => g.Last().Value), Mathf.Max(buttonGroup.columns, columns));
            }
        }

        public void UnregisterDebugButtonImpl(string group) {
            _buttons.Remove(group);
        }

        /// <summary>
        /// Reopening always lands on the Buttons tab. Hide later re-enables every EventSystem it
        /// finds, whatever state it had before Show.
        /// </summary>
        public void Show() {
            _enable = true;
            _selectedTab = 0;
            foreach (EventSystem evtSystem in FindObjectsOfType<EventSystem>()) {
                evtSystem.enabled = false;
            }
        }

        public void Hide() {
            _enable = false;
            foreach (EventSystem evtSystem in FindObjectsOfType<EventSystem>()) {
                evtSystem.enabled = true;
            }
        }

        public void ToggleFPSImpl() {
            InternalTennisDebugMenu.visibleFps = !InternalTennisDebugMenu.visibleFps;
        }

        /// <summary>
        /// The log handler subscribed here is removed in OnDestroy.
        /// </summary>
        protected void Awake() {
            AddDebugMenu(this);
            StartCoroutine(ProcessFPS());

            Application.logMessageReceived += LogMessageHandler;
        }

        void Update() {
            bool pressingDownOn = false;

            if (invisibleButton.ShouldOpenMenu()) {
                if (!IsOpened) {
                    Show();
                } else {
                    Hide();
                }
            }

            pressingTime += pressingDownOn ? Time.deltaTime : 0;

            // Once the accumulated time passes two seconds, the counter resets and the menu is
            // opened with Show rather than toggled.
            if (pressingTime > 2f) {
                pressingTime = 0;
                Show();
            }
        }

        protected void OnDestroy() {
            Application.logMessageReceived -= LogMessageHandler;
        }

        void LogMessageHandler(string condition, string stackTrace, LogType type) {
            ScreenLog screenLog = new ScreenLog();

            // The timestamp uses hh, which is a 12-hour clock, wrapped in a colour tag for the
            // label.
            screenLog.log = string.Format("<color=#94b8b8>{0:hh:mm:ss}</color>: {1}", System.DateTime.Now, condition);
            screenLog.type = type;
            // Only errors and exceptions keep a stack trace; DrawLog adds a second label just when
            // this is non-empty.
            if (type == LogType.Exception || type == LogType.Error) {
                screenLog.stackTrace = stackTrace;
            }

            _screenLog.Add(screenLog);

            // The 501st entry pushes out the oldest, so the list settles at 500.
            if (_screenLog.Count > 500) {
                _screenLog.RemoveAt(0);
            }

            // The console line gets the bare condition without the timestamp.
            Log(condition);
        }

        void OnGUI() {
            if (InternalTennisDebugMenu.visibleFps && !string.IsNullOrEmpty(_fpsText)) {
                GUI.Label(new Rect(10f, 2f, 100f, 20f), _fpsText);
            }

            if (!_enable) {
                return;
            }

            // A dpi of 0 falls back to 160, so half an inch becomes 80 pixels.
            inchesToPixels = Screen.dpi == 0f ? 160f : Screen.dpi;

            if (labelStyle == null) {
                labelStyle = new GUIStyle(GUI.skin.label);
                labelStyle.fontSize = fontSize;
                labelStyle.fixedHeight = inchesToPixels * buttonHeight;
            }

            if (buttonStyle == null) {
                buttonStyle = new GUIStyle(GUI.skin.button);
                buttonStyle.fontSize = fontSize;
                buttonStyle.fixedHeight = inchesToPixels * buttonHeight;
            }

            if (toggleStyle == null) {
                toggleStyle = new GUIStyle(GUI.skin.toggle);
                toggleStyle.fontSize = fontSize;
                toggleStyle.fixedHeight = inchesToPixels * buttonHeight;
            }

            if (boxStyle == null) {
                var blackTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                // A single pixel of dark grey (0.1) at 0.8 alpha, stretched as the translucent
                // backdrop of the log box.
                blackTexture.SetPixel(0, 0, new Color(microConsoleProportion, microConsoleProportion, microConsoleProportion, 0.8f));
                blackTexture.Apply(false, true);

                boxStyle = new GUIStyle(GUI.skin.box);
                boxStyle.normal.background = blackTexture;
            }

            // Fills the screen below one button height and is resized every frame, so screen size
            // changes apply.
            boxStyle.fixedHeight = Screen.height - inchesToPixels * buttonHeight;
            boxStyle.fixedWidth = (float)Screen.width;

            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal();
            // All tabs sit in one row, with the column count equal to the number of labels.
            _selectedTab = GUILayout.SelectionGrid(_selectedTab, selStrings, selStrings.Count(), buttonStyle);
            GUILayout.EndHorizontal();

            if (_selectedTab != 1) {
                GUILayout.TextArea(consoleOutput, labelStyle, GUILayout.Width(Screen.width));
            }
            GUILayout.EndVertical();

            // These change the shared GUI.skin, so scrollbars elsewhere on this skin also become
            // one button height thick.
            GUI.skin.verticalScrollbar.fixedWidth = inchesToPixels * buttonHeight;
            GUI.skin.verticalScrollbarThumb.fixedWidth = inchesToPixels * buttonHeight;
            GUI.skin.horizontalScrollbar.fixedHeight = inchesToPixels * buttonHeight;
            GUI.skin.horizontalScrollbarThumb.fixedHeight = inchesToPixels * buttonHeight;

            switch (_selectedTab) {
                case 0:
                    DrawMenu();
                    break;
                case 1:
                    DrawLog();
                    break;
                case 2:
                    DrawCustomMenu();
                    break;
                case 3:
                    // The index stays 3 after closing, but Show resets it to 0.
                    Hide();
                    break;
            }
        }

        private void DrawMenu() {
            GUILayout.BeginVertical();
            buttonsScrollViewPosition = GUILayout.BeginScrollView(buttonsScrollViewPosition);

            foreach (var kvp in _buttons) {
                var button = kvp.Value;
                var c = GUI.backgroundColor;
                // The header is tinted green, and the saved colour is restored afterwards so the
                // group's own buttons keep the normal tint.
                GUI.backgroundColor = Color.green;

                if (GUILayout.Button(kvp.Key, buttonStyle)) {
                    button.visible = !button.visible;
                }

                GUI.backgroundColor = c;

                if (button.visible) {
                    // Columns are counted down per row. With 3 columns and 7 buttons, the rows
                    // hold 3, 3 and 1; with exactly 6, the last row opened stays empty before the
                    // final EndHorizontal.
                    if (button.columns > 1) {
                        GUILayout.BeginHorizontal();
                    }

                    var column = button.columns;
                    foreach (var kvp2 in button.buttons) {
                        if (GUILayout.Button(kvp2.Key, buttonStyle)) {
                            // The action runs inside OnGUI, during the GUI event in which the
                            // click is detected.
                            kvp2.Value.Invoke();
                        }

                        if (button.columns > 1) {
                            column--;
                            if (column == 0) {
                                GUILayout.EndHorizontal();
                                GUILayout.BeginHorizontal();
                                column = button.columns;
                            }
                        }
                    }

                    if (button.columns > 1) {
                        GUILayout.EndHorizontal();
                    }

                }

                GUILayout.Space(0.15f * inchesToPixels);
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        private void DrawLog() {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Clear", buttonStyle)) {
                _screenLog.Clear();
            }
            _autoScrollLog = GUILayout.Toggle(_autoScrollLog, "Auto Scroll", toggleStyle);
            GUILayout.EndHorizontal();

            // The empty box only draws the backdrop; the log itself is placed over it in an area
            // at absolute screen coordinates.
            GUILayout.Box("", boxStyle);

            // Starts below the tab row and the Clear row. At 160 dpi this is 160 pixels down and
            // 32 pixels in.
            var logPanelHeight = inchesToPixels * buttonHeight * 2f;
            var logPanelX = inchesToPixels * 0.2f;

            GUILayout.BeginArea(new Rect(logPanelX,
                                         logPanelHeight,
                                         Screen.width - logPanelX,
                                         Screen.height - logPanelHeight));
            _logScrollPos = GUILayout.BeginScrollView(_logScrollPos);

            GUILayout.BeginVertical();

            foreach (var log in _screenLog) {
                // The colour is reset for each entry, so a warning's yellow does not carry over to
                // the next line.
                GUI.color = Color.white;

                if (log.type == LogType.Warning) {
                    GUI.color = Color.yellow;
                }
                if (log.type == LogType.Exception || log.type == LogType.Error) {
                    GUI.color = Color.red;
                }

                GUILayout.Label(log.log, labelStyle);
                if (!string.IsNullOrEmpty(log.stackTrace)) {
                    GUILayout.Label(log.stackTrace, labelStyle);
                }
            }

            GUILayout.EndVertical();

            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private void DrawCustomMenu()
        {
            GUILayout.BeginVertical();
            menusScrollViewPosition = GUILayout.BeginScrollView(menusScrollViewPosition);

            GUILayout.BeginVertical();

            foreach (var kvp in _attachments) {
                var label = kvp.Key;
                var block = kvp.Value;
                GUILayout.Label(label);
                // Each callback draws its own GUILayout controls under its group label, inside the
                // scroll view.
                block();
            }

            GUILayout.Space(0.15f * inchesToPixels);
            GUILayout.EndVertical();

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Averages the instantaneous rate timeScale / deltaTime over windows of about half a
        /// second. timeLeft starts at 0, so text appears on the first frame. Example: 25 frames of
        /// 0.02 s at timeScale 1 each add 50, and the average shows "50.00".
        /// </summary>
        private IEnumerator ProcessFPS() {
            float accum = 0.0f;
            float timeLeft = 0.0f;
            int frames = 0;

            while (true) {
                timeLeft -= Time.deltaTime;
                accum += Time.timeScale / Time.deltaTime;
                ++frames;

                if (timeLeft <= 0.0f) {
                    float fps = accum / frames;

                    _fpsText = string.Format("{0:F2}", fps);
                    timeLeft = 0.5f;
                    accum = 0.0f;
                    frames = 0;
                }
                yield return null;
            }
        }

        private void Log(string input) {
            consoleOutput = input;
            // Restarting the timer keeps the line visible until five seconds after the latest
            // message.
            CancelInvoke(nameof(ClearLog));
            Invoke(nameof(ClearLog), 5f);
        }

        private void ClearLog() {
            consoleOutput = string.Empty;
        }

        /// <summary>
        /// Measured in inches and multiplied by the dpi to get pixels.
        /// </summary>
        private const float buttonHeight = 0.5f;

        private const int fontSize = 30;

        private const float microConsoleProportion = 0.1f;

        private Vector2 buttonsScrollViewPosition;

        private const float topBarProportion = 0.05f;

        private const float wSpace = 10f;

        private const float hSpace = 10f;

        private int maxTouchCount;

        private bool IsOpened {
            get { return _enable; }
        }

        private float pressingTime;

        private struct ScreenLog {
            public string log;
            public LogType type;
            public string stackTrace;
        }

        private const string fpsPrefKey = "BRIBEVEL.Core.Debug.VisibleFps";

        /// <summary>
        /// Only the key's presence counts, not its value; turning the flag off deletes the key. The
        /// setting persists across sessions through PlayerPrefs.
        /// </summary>
        private static bool visibleFps {
            get { return PlayerPrefs.HasKey(fpsPrefKey); }
            set {
                if (value) {
                    PlayerPrefs.SetInt(fpsPrefKey, 1);
                } else {
                    PlayerPrefs.DeleteKey(fpsPrefKey);
                }
            }
        }
    }
}
