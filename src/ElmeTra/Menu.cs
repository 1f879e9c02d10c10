/*
 * Drives the heart viewer's menu: each public method is a button or input entry point that shows
 * or hides part of the heart model (lid, pins, blood flow, cycle, heartbeat) and updates button
 * labels and keyboard navigation to match. Awake gathers the themed UI, applies the app mode, then
 * applies the first theme and the panel defaults. The Set* toggles flip a flag and call a
 * Show/Hide pair, which set that flag again themselves. ResetModel restores the model's pose, and
 * SetInfo, PreviousInfo and NextInfo share currentIndex and pinList to step through the pin
 * descriptions.
 */
using System.Collections.Generic;
using FlexibleUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lean.Touch;
using Lean.Common;
using UnityEngine.Events;
using Slider = UnityEngine.UI.Slider;

namespace ElmeTra
{
    public class Menu : MonoBehaviour
    {
        #region Header Variables

        [Header("Model Settings")]

        [SerializeField] private GameObject humanHeartContainer;
        /// <summary>
        /// Deactivated to open the heart and reactivated to close it; in AR mode it is rebound to
        /// the spawned child named "Lid_1".
        /// </summary>
        [SerializeField] private GameObject lid;
        /// <summary>
        /// Parent of the pin objects. ShowPins and HidePins toggle it, and theme changes also
        /// reskin its FlexibleGameObject children. In AR mode it is rebound to the spawned child
        /// named "Pins".
        /// </summary>
        [SerializeField] private GameObject pins;
        /// <summary>
        /// Activated only by ShowBloodFlow; in AR mode it is rebound to the spawned child named
        /// "Blood".
        /// </summary>
        [SerializeField] private GameObject bloodFlow;
        /// <summary>
        /// Shown by ShowCycle and hidden by HideCycle; in AR mode it is rebound to the spawned
        /// child named "Wigger".
        /// </summary>
        [SerializeField] private GameObject wigger;
        /// <summary>
        /// Receives the float "HeartbeatRate", a CrossFade to "HeartWithLidWithPins" or "Empty",
        /// and a read of the bool "isHeartBeating". In AR mode it is replaced by the first Animator
        /// found in the spawned prefab.
        /// </summary>
        [SerializeField] private Animator animator;

        [Header("AR Settings")]

        [SerializeField] private GameObject imageTargetPrefab;

        [Header("Panel Settings")]

        [SerializeField] private GameObject menuPanel;
        [SerializeField] private GameObject heartbeatControlPanel;
        [SerializeField] private GameObject heartbeatSliderText;
        [SerializeField] private GameObject infoPanel;
        [SerializeField] private GameObject helpPanel;
        [SerializeField] private GameObject zoomPanel;

        [Header("Changeable Text")]

        [SerializeField] private GameObject openHeartButtonText;
        [SerializeField] private GameObject pinsButtonText;
        [SerializeField] private GameObject playHeartBeatButtonText;
        [SerializeField] private GameObject bloodFlowButtonText;
        [SerializeField] private GameObject cycleButtonText;

        [Header("Pin Settings")]

        [SerializeField] private GameObject[] textInformation;

        [Header("Help Settings")]

        [SerializeField] private GameObject help;
        [SerializeField] private GameObject about;
        [SerializeField] private Selectable helpText;
        [SerializeField] private Selectable aboutText;
        [SerializeField] private Scrollbar scrollBar;
        [SerializeField] private GameObject defaultInputText;
        [SerializeField] private GameObject mobileInputText;

        [Header("Theme Settings")]

        public List<FlexibleUI.FlexibleUIData> themes;
        /// <summary>
        /// GetFlexibleUI clears and refills this from the children during Awake, so any entries set
        /// in the Inspector are replaced.
        /// </summary>
        [SerializeField] private List<FlexibleUI.FlexibleUIBase> flexibleUI = new List<FlexibleUI.FlexibleUIBase>();

        [Header("Navigation Settings")]

        [SerializeField] private Selectable menuButton;
        [SerializeField] private Selectable pinsButton;

        [SerializeField] private Selectable introLabel;
        [SerializeField] private Selectable exitButton;

        [SerializeField] private Selectable previousButton;
        [SerializeField] private Selectable nextButton;
        [SerializeField] private Selectable zoomPlusButton;
        [SerializeField] private Selectable zoomMinusButton;
        [SerializeField] private Selectable heartbeatPlusButton;
        [SerializeField] private Selectable heartbeatMinusButton;

        /// <summary>
        /// Selected when the menu hides while pins are shown, and the down target of the zoom-minus
        /// button. In AR mode it becomes the first Selectable under the spawned pins.
        /// </summary>
        [SerializeField] private Selectable firstPin;
        [SerializeField] private Selectable lastPin;

        #endregion

        #region Private Variables

        private EventSystem eventSystem;

        // Menu flags

        private bool enableMenu;
        private bool lidOpened;
        private bool enablePins;
        private bool enableBloodFlow;
        private bool isHeartBeating;
        private bool enableCycle;
        private bool enableInfoPanel;
        private bool enableHelpPanel;

        // Theme indexer

        private int themeIndex = -1;

        // Info current index

        private int currentIndex = -1;

        // Heartbeat animation values

        private float heartbeatRate = 1f;
        /// <summary>
        /// Overwritten by every ResetModel call, so this initial value is only a default.
        /// </summary>
        private float modelScale = 1f;
        /// <summary>
        /// SliderZoom clamps the uniform scale to this range, 0.2 to 4.
        /// </summary>
        private float minScale = 0.2f;
        private float maxScale = 4f;
        /// <summary>
        /// Anchored position of the collapsed menu; ShowMenu moves the panel to (-90, -315)
        /// instead.
        /// </summary>
        private Vector2 menuPosition = new Vector2(90, -315);
        private float sliderScale = 1.5f; // this is for the iOS screen magnifier bug
        /// <summary>
        /// Heart rate in beats per minute. 72 maps to a multiplier of exactly 1.
        /// </summary>
        private float heartbeatRateValue = 72f;
        /// <summary>
        /// ChangeHeartbeatRate clamps the bpm value to 1 through 200.
        /// </summary>
        private float minHeartbeatRate = 1f;
        private float maxHeartbeatRate = 200f;

        private AppSettings appSettings;
        /// <summary>
        /// Public so it can be set in the Inspector. Awake overwrites it when an AppSettings object
        /// exists in the scene.
        /// </summary>
        public AppSettings.AppMode appMode;

        /// <summary>
        /// Looked up from the main camera at the end of Awake. It is still null while SetAppMode
        /// and Initialise run, and the methods that use it check for null.
        /// </summary>
        private CameraNavigation cameraNavigation;
        private Vector3 modelPosition;

        /// <summary>
        /// Filled only by ShowPins. PreviousInfo and NextInfo use its length to wrap, so they rely
        /// on ShowPins having run first.
        /// </summary>
        private LeanSelectableByFinger[] pinList;

        #endregion

        #region Unity Functions

        void Awake()
        {
            // Cached here because ShowMenu, HideMenu, Help and About all set the selection through
            // it.
            eventSystem = EventSystem.current;
            appSettings = FindObjectOfType<AppSettings>();

            // Get all FlexibleUI used in the Prefab
            GetFlexibleUI();

            // On iOS and Android there is no exit button and no keyboard control of the model, and
            // the sliders are enlarged.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (exitButton != null)
                {
                    exitButton.gameObject.SetActive(false);
                }

                if (humanHeartContainer != null)
                {
                    humanHeartContainer.GetComponent<KeyboardController>().enabled = false;
                }

                // Passing true also collects sliders on inactive panels, so hidden panels are
                // enlarged too.
                Slider[] sliders = GetComponentsInChildren<Slider>(true);

                foreach (var slider in sliders)
                {
                    // this is for the iOS screen magnifier bug
                    slider.transform.localScale = new Vector3(sliderScale, sliderScale, sliderScale);
                }
            }

            // Without an AppSettings object, the appMode value from the Inspector is used
            // unchanged.
            if (appSettings != null)
            {
                appMode = appSettings.appMode;
            }

            // Must run before Initialise: in AR mode it replaces the pins reference, and
            // Initialise then themes the pins of the spawned model rather than the original ones.
            SetAppMode((int) appMode);

            Initialise();

            cameraNavigation = Camera.main.GetComponent<CameraNavigation>();
        }

        #endregion

        /// <summary>
        /// Applies the first theme and the starting panel state: the menu is open, and the
        /// heartbeat, info and help panels are closed. Unlike SetTheme it does not check for an
        /// empty theme list. The scroll bar is set to 1, its top position.
        /// </summary>
        private void Initialise()
        {
            themeIndex++;

            if (themeIndex >= themes.Count)
            {
                themeIndex = 0;
            }

            foreach (FlexibleUIBase flexible in flexibleUI)
            {
                flexible.skinData = themes[themeIndex];
                flexible.UpdateSkinUI();
            }

            // Pins are reskinned separately because they sit outside this object's hierarchy and
            // are not in flexibleUI.
            FlexibleGameObject[] flexiblePinUI = pins.GetComponentsInChildren<FlexibleGameObject>(true);

            foreach (FlexibleGameObject flexible in flexiblePinUI)
            {
                flexible.skinData = themes[themeIndex];
                flexible.UpdateSkinUI();
            }

            Camera.main.backgroundColor = themes[themeIndex].backgroundColor;

            scrollBar.value = 1f;

            if (menuPanel != null)
            {
                enableMenu = true;
                menuPanel.SetActive(true);
            }

            if (heartbeatControlPanel != null)
            {
                isHeartBeating = false;
                heartbeatControlPanel.SetActive(false);
            }

            if (infoPanel != null)
            {
                enableInfoPanel = false;
                infoPanel.SetActive(false);
            }

            if (helpPanel != null)
            {
                enableHelpPanel = false;
                helpPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the application mode based on the input parameter.
        /// </summary>
        /// <param name="mode">The application mode to set. (0 = Standalone , 1 = Mobile/AR , 2 = Accessibility)</param>
        public void SetAppMode(int mode)
        {
            // The cast does not validate the value; a mode outside 0 to 2 matches no case and only
            // sets appMode.
            appMode = (AppSettings.AppMode) mode;

            // Disable the RTVoice speaker
            var speakerObject = GameObject.Find("RTVoice");

            // Every branch ends in ResetModel, so each mode also places the model at its own
            // position and scale.
            switch (mode)
            {
                // Modes 0 and 1 disable the RTVoice Speaker when the "RTVoice" object is found;
                // mode 2 leaves it as it is.
                case 0: // Standalone

                    if (speakerObject != null)
                    {
                        speakerObject.GetComponent<Crosstales.RTVoice.Speaker>().enabled = false;
                    }

                    ResetModel();

                    break;

                case 1: // Mobile

                    if (speakerObject != null)
                    {
                        speakerObject.GetComponent<Crosstales.RTVoice.Speaker>().enabled = false;
                    }

                    // MOBILE AR CHANGES ==============

                    previousButton.gameObject.SetActive(false);
                    nextButton.gameObject.SetActive(false);

                    // Instantiate the ImageTarget prefab
                    var arObject = GameObject.Find("ImageTarget");
                    if (arObject != null)
                    {
                        Destroy(arObject);
                    }

                    arObject = Instantiate(imageTargetPrefab);
                    arObject.name = "ImageTarget";

                    // Get the animator of the instantiated model
                    animator = arObject.GetComponentInChildren<Animator>();

                    // Get all the Transforms in the children
                    var childTransforms = arObject.GetComponentsInChildren<Transform>(true);

                    // Iterate through the Transforms and assign them to the components
                    foreach (var childTransform in childTransforms)
                    {
                        if (childTransform.name == "HumanHeartContainer")
                        {
                            humanHeartContainer = childTransform.gameObject;
                        }
                        else if (childTransform.name == "Lid_1")
                        {
                            lid = childTransform.gameObject;
                        }
                        else if (childTransform.name == "Pins")
                        {
                            pins = childTransform.gameObject;

                            firstPin = pins.GetComponentInChildren<Selectable>(true);

                            LeanSelectableByFinger[] pinList = pins.GetComponentsInChildren<LeanSelectableByFinger>(true);

                            foreach (var pin in pinList)
                            {
                                // Each listener captures its own pin and passes that pin's sibling
                                // index to SetInfo. The order of the pins in the hierarchy must
                                // therefore match the order of textInformation.
                                pin.OnSelected.AddListener(() => { SetInfo(pin.transform.GetSiblingIndex()); });
                            }
                        }
                        else if (childTransform.name == "Blood")
                        {
                            bloodFlow = childTransform.gameObject;
                        }
                        else if (childTransform.name == "Wigger")
                        {
                            wigger = childTransform.gameObject;
                        }
                    }

                    ResetModel();

                    break;
                
                case 2: // Accessibility

                    ResetModel();
                    
                    break;
            }
        }

        /// <summary>
        /// Quits the application.
        /// </summary>
        public void ExitApp()
        {
            Application.Quit();
        }

        /// <summary>
        /// Retrieves all the canvas parents to be included.
        /// </summary>
        private void GetFlexibleUI()
        {
            // Cleared first so a repeated call does not add the same component twice; true
            // includes components on inactive children.
            flexibleUI.Clear();

            foreach (FlexibleUIBase flexible in GetComponentsInChildren<FlexibleUIBase>(true))
            {
                flexibleUI.Add(flexible);
            }
        }

        /// <summary>
        /// Sets all the UI with the next available FlexibleUI theme.
        /// </summary>
        public void SetTheme()
        {
            // With no themes there is nothing to cycle to, so the method returns before any
            // indexing.
            if (themes.Count == 0)
            {
                return;
            }

            // Advances cyclically; with three themes the index goes 0, 1, 2, then back to 0.
            themeIndex++;

            if (themeIndex >= themes.Count)
            {
                themeIndex = 0;
            }

            foreach (FlexibleUIBase flexible in flexibleUI)
            {
                flexible.skinData = themes[themeIndex];
                flexible.UpdateSkinUI();
            }

            FlexibleGameObject[] flexiblePinUI = pins.GetComponentsInChildren<FlexibleGameObject>(true);

            foreach (FlexibleGameObject flexible in flexiblePinUI)
            {
                flexible.skinData = themes[themeIndex];
                flexible.UpdateSkinUI();
            }

            Camera.main.backgroundColor = themes[themeIndex].backgroundColor;
        }

        /// <summary>
        /// Displays the menu interface for interacting with the heart model.
        /// </summary>
        public void SetMenu()
        {
            // Toggle: ShowMenu and HideMenu set enableMenu again themselves, so calling them
            // directly keeps the flag consistent.
            enableMenu = !enableMenu;

            if (enableMenu)
            {
                ShowMenu();
            }
            else
            {
                HideMenu();
            }
        }

        /// <summary>
        /// Displays the menu interface for interacting with the heart model.
        /// </summary>
        public void ShowMenu()
        {
            enableMenu = true;
            // Clearing the current pin index means the next SetInfo with any index, including 0,
            // is not ignored as a repeat.
            currentIndex = -1;

            ResetModel();

            if (menuPanel != null)
            {
                var canvasGroup = menuPanel.GetComponentInChildren<CanvasGroup>();
                // Slides the panel to its open position; HideMenu moves it back to menuPosition.
                canvasGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(-90, -315);

                var childObj = canvasGroup.GetComponentsInChildren<Selectable>(true);

                // Navigation is a struct, so each assignment below copies the current field
                // values. The variable can therefore be edited and reassigned for the next button.
                var navigation = new Navigation();
                foreach (var child in childObj)
                {
                    // Every menu child first gets plain vertical navigation; the explicit links
                    // below then override it for the buttons that form the chain.
                    navigation.mode = Navigation.Mode.Vertical;
                    child.navigation = navigation;
                }

                // Temp Navigation
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnUp = zoomMinusButton;
                navigation.selectOnDown = introLabel;
                menuButton.navigation = navigation;

                navigation.selectOnUp = exitButton;
                navigation.selectOnDown = zoomMinusButton;
                zoomPlusButton.navigation = navigation;

                navigation.selectOnUp = zoomPlusButton;
                navigation.selectOnDown = menuButton;
                zoomMinusButton.navigation = navigation;

                // Found by its scene name, so renaming the "Help Button" object would make this
                // lookup return null.
                navigation.selectOnUp = GameObject.Find("Help Button").GetComponent<Selectable>();
                navigation.selectOnDown = zoomPlusButton;
                exitButton.navigation = navigation;

                navigation.selectOnUp = menuButton;
                navigation.selectOnDown = openHeartButtonText.GetComponentInParent<Selectable>();
                introLabel.navigation = navigation;

                navigation.selectOnUp = introLabel;
                navigation.selectOnDown = pinsButton;
                openHeartButtonText.GetComponentInParent<Selectable>().navigation = navigation;

                // While the heart is beating, the heartbeat buttons are linked in between zoom
                // minus and the menu button, so the heartbeat panel can be reached by keyboard.
                if (isHeartBeating)
                {
                    navigation.selectOnUp = zoomPlusButton;
                    navigation.selectOnDown = heartbeatMinusButton;
                    zoomMinusButton.navigation = navigation;

                    navigation.selectOnUp = heartbeatPlusButton;
                    navigation.selectOnDown = introLabel;
                    menuButton.navigation = navigation;
                }

                eventSystem.SetSelectedGameObject(menuButton.gameObject);

                HidePins();
                HideInfoPanel();
            }
        }

        /// <summary>
        /// Hide the menu interface.
        /// </summary>
        public void HideMenu()
        {
            enableMenu = false;

            if (menuPanel != null)
            {
                var canvasGroup = menuPanel.GetComponentInChildren<CanvasGroup>();
                canvasGroup.GetComponent<RectTransform>().anchoredPosition = menuPosition;

                var childObj = canvasGroup.GetComponentsInChildren<Selectable>(true);

                var navigation = new Navigation();
                foreach (var child in childObj)
                {
                    // Mode None on every child stops arrow keys from moving into the collapsed
                    // menu.
                    navigation.mode = Navigation.Mode.None;
                    child.navigation = navigation;
                }

                // ShowPins sets enablePins before calling HideMenu, so the pin navigation branch
                // applies: up from the menu goes to lastPin, and down from zoom minus goes to
                // firstPin.
                if (enablePins)
                {
                    // Temp Navigation
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnUp = lastPin;
                    navigation.selectOnDown = previousButton;
                    menuButton.navigation = navigation;

                    navigation.selectOnUp = nextButton;
                    navigation.selectOnDown = zoomMinusButton;
                    zoomPlusButton.navigation = navigation;

                    navigation.selectOnUp = zoomPlusButton;
                    navigation.selectOnDown = firstPin;
                    zoomMinusButton.navigation = navigation;

                    eventSystem.SetSelectedGameObject(firstPin.gameObject);
                }
                else if (enableHelpPanel)
                {
                    // Temp Navigation
                    navigation.mode = Navigation.Mode.None;
                    menuButton.navigation = navigation;
                }
                else
                {
                    // The navigation still has mode None from the loop, so the menu button is
                    // selected but has no arrow-key neighbours.
                    menuButton.navigation = navigation;

                    eventSystem.SetSelectedGameObject(menuButton.gameObject);
                }
            }
        }

        /// <summary>
        /// Toggles the heart lid.
        /// </summary>
        public void SetLid()
        {
            // The flag is flipped first, then OpenHeart or CloseHeart sets it to the same value
            // and updates the label.
            lidOpened = !lidOpened;

            if (lidOpened)
            {
                OpenHeart();
            }
            else
            {
                CloseHeart();
            }
        }

        /// <summary>
        /// Open the heart for viewing the interior.
        /// </summary>
        public void OpenHeart()
        {
            lidOpened = true;

            lid.SetActive(false);

            if (openHeartButtonText != null)
            {
                openHeartButtonText.GetComponent<TextMeshProUGUI>().text = "Close Heart";
            }
        }

        /// <summary>
        /// Closes the heart to cover the interior.
        /// </summary>
        public void CloseHeart()
        {
            lidOpened = false;

            lid.SetActive(true);

            if (openHeartButtonText != null)
            {
                openHeartButtonText.GetComponent<TextMeshProUGUI>().text = "Open Heart";
            }
        }

        /// <summary>
        /// Show the pins and their information. Opens the Heart and initializes the InfoPanel.
        /// </summary>
        public void ShowPins()
        {
            // The flag must be set before HideMenu so that HideMenu picks the pin navigation and
            // selects firstPin.
            enablePins = true;
            pins.SetActive(true);

            // Cached so PreviousInfo and NextInfo know how many pins exist for wrapping; true
            // includes inactive pins.
            pinList = pins.GetComponentsInChildren<LeanSelectableByFinger>(true);

            if (pinsButtonText != null)
            {
                pinsButtonText.GetComponent<TextMeshProUGUI>().text = "Hide Pins";
            }
            
            // Order matters: the model is reset, the menu collapses onto the pins, the cycle is
            // hidden, the heart opens so interior pins are visible, and then the first description
            // is shown.
            ResetModel();
            
            HideMenu();
            HideCycle();
            OpenHeart();

            SetInfo(0);
        }

        /// <summary>
        /// Hide the pins.
        /// </summary>
        public void HidePins()
        {
            enablePins = false;
            pins.SetActive(false);

            if (pinsButtonText != null)
            {
                pinsButtonText.GetComponent<TextMeshProUGUI>().text = "Show Pins";
            }

            // Hiding the pins also closes their description panel.
            HideInfoPanel();

            if (cameraNavigation != null)
            {
                // Passes -1, the same value as "no pin" in currentIndex.
                cameraNavigation.SetCameraPosition(-1);
            }
        }

        /// <summary>
        /// Shows the heartbeat animation panel.
        /// </summary>
        public void ShowHeartbeatControl()
        {
            heartbeatControlPanel.SetActive(true);
            // The heartbeat panel and the pin description panel are not shown together.
            HideInfoPanel();
        }

        /// <summary>
        /// Hides the heartbeat animation panel.
        /// </summary>
        public void HideHeartbeatControl()
        {
            heartbeatControlPanel.SetActive(false);
        }

        /// <summary>
        /// Shows the blood flow animation.
        /// </summary>
        public void SetBloodFlow()
        {
            // Flip, then show or hide; ShowBloodFlow and HideBloodFlow also set the flag
            // themselves.
            enableBloodFlow = !enableBloodFlow;

            if (enableBloodFlow)
            {
                ShowBloodFlow();

                // Set menu for Heart Rate
                var navigation = new Navigation();
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnUp = zoomPlusButton;
                navigation.selectOnDown = heartbeatMinusButton;
                zoomMinusButton.navigation = navigation;

                navigation.selectOnUp = heartbeatPlusButton;
                navigation.selectOnDown = introLabel;
                menuButton.navigation = navigation;
            }
            else
            {
                HideBloodFlow();
            }
        }

        /// <summary>
        /// Displays the blood flow animation in the heart model.
        /// </summary>
        public void ShowBloodFlow()
        {
            enableBloodFlow = true;
            bloodFlow.SetActive(true);

            // Blood flow is shown with the heart open and beating. HideBloodFlow does not reverse
            // either of these.
            OpenHeart();
            PlayHeartbeat();

            if (bloodFlowButtonText != null)
            {
                bloodFlowButtonText.GetComponent<TextMeshProUGUI>().text = "Hide Blood Flow";
            }
        }

        /// <summary>
        /// Hides the blood flow animation.
        /// </summary>
        public void HideBloodFlow()
        {
            enableBloodFlow = false;
            bloodFlow.SetActive(false);

            if (bloodFlowButtonText != null)
            {
                bloodFlowButtonText.GetComponent<TextMeshProUGUI>().text = "Show Blood Flow";
            }
        }

        /// <summary>
        /// Shows the rotating cycle of the heart.
        /// </summary>
        public void SetCycle()
        {
            enableCycle = !enableCycle;

            if (enableCycle)
            {
                ShowCycle();
            }
            else
            {
                HideCycle();
            }
        }

        /// <summary>
        /// Displays the rotating representation of the heart cycle.
        /// </summary>
        public void ShowCycle()
        {
            enableCycle = true;
            wigger.SetActive(true);

            if (cycleButtonText != null)
            {
                cycleButtonText.GetComponent<TextMeshProUGUI>().text = "Hide Cycle";
            }
            
            // The model is reset after the cycle becomes visible, so the cycle is viewed from the
            // default pose.
            ResetModel();
        }

        /// <summary>
        /// Hides the rotating representation of the heart cycle.
        /// </summary>
        public void HideCycle()
        {
            enableCycle = false;
            wigger.SetActive(false);

            if (cycleButtonText != null)
            {
                cycleButtonText.GetComponent<TextMeshProUGUI>().text = "Show Cycle";
            }
        }

        /// <summary>
        /// Change the zoom of the heart object.
        /// </summary>
        /// <param name="value">increase/decrease amount</param>
        public void SliderZoom(float value)
        {
            // The x component stands for the uniform scale. For example, 3.9 plus 0.5 gives 4.4,
            // which is clamped to 4, and 0.3 minus 0.5 is clamped to 0.2.
            var newScale = humanHeartContainer.transform.localScale.x + value;

            if (newScale < minScale)
            {
                newScale = minScale;
            }

            if (newScale > maxScale)
            {
                newScale = maxScale;
            }

            humanHeartContainer.transform.localScale = new Vector3(newScale, newScale, newScale);
        }

        /// <summary>
        /// Change the heartbeat rate.
        /// </summary>
        /// <param name="value">increase/decrease amount</param>
        public void ChangeHeartbeatRate(float value)
        {
            // Clamped to 1 through 200 bpm and converted to a multiplier of bpm / 72. For example,
            // 72 plus 10 gives 82 bpm, a rate of about 1.14, and 195 plus 10 is clamped to 200, a
            // rate of about 2.78.
            heartbeatRateValue += value;

            if (heartbeatRateValue < minHeartbeatRate)
            {
                heartbeatRateValue = minHeartbeatRate;
            }

            if (heartbeatRateValue > maxHeartbeatRate)
            {
                heartbeatRateValue = maxHeartbeatRate;
            }

            heartbeatRate = heartbeatRateValue / 72;
            animator.SetFloat("HeartbeatRate", heartbeatRate);

            // Shown with the default float formatting, for example "82 bpm".
            heartbeatSliderText.GetComponent<TextMeshProUGUI>().text = heartbeatRateValue.ToString() + " bpm";
        }

        /// <summary>
        /// Selects which animation to play.
        /// </summary>
        public void SetHeartbeatAnimation()
        {
            // The toggle is decided by the animator's "isHeartBeating" parameter, not by this
            // field, which is overwritten with the animator's value first.
            isHeartBeating = animator.GetBool("isHeartBeating");

            if (!isHeartBeating)
            {
                PlayHeartbeat();

                // Set menu for Heart Rate
                var navigation = new Navigation();
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnUp = zoomPlusButton;
                navigation.selectOnDown = heartbeatMinusButton;
                zoomMinusButton.navigation = navigation;

                navigation.selectOnUp = heartbeatPlusButton;
                navigation.selectOnDown = introLabel;
                menuButton.navigation = navigation;
            }
            else
            {
                StopHeartbeat();

                // Set menu for other menu 
                var menuNav = new Navigation();
                menuNav.mode = Navigation.Mode.Explicit;
                menuNav.selectOnUp = zoomMinusButton;
                menuNav.selectOnDown = introLabel;
                menuButton.navigation = menuNav;

                menuNav.selectOnUp = exitButton;
                menuNav.selectOnDown = zoomMinusButton;
                zoomPlusButton.navigation = menuNav;

                menuNav.selectOnUp = zoomPlusButton;
                menuNav.selectOnDown = menuButton;
                zoomMinusButton.navigation = menuNav;
            }
        }

        /// <summary>
        /// Play the heartbeat animation.
        /// </summary>
        public void PlayHeartbeat()
        {
            isHeartBeating = true;

            // Uses the stored heartbeatRate, so a rate set earlier with the slider is kept.
            PlayTargetAnimation("HeartWithLidWithPins", heartbeatRate);

            if (playHeartBeatButtonText != null)
            {
                playHeartBeatButtonText.GetComponent<TextMeshProUGUI>().text = "Stop Heartbeat";
            }

            ShowHeartbeatControl();
        }

        /// <summary>
        /// Stop the heartbeat animation.
        /// </summary>
        public void StopHeartbeat()
        {
            isHeartBeating = false;

            // The animation speed is set to 1 for the "Empty" state, but heartbeatRate itself is
            // left unchanged for the next PlayHeartbeat.
            PlayTargetAnimation("Empty", 1f);

            if (playHeartBeatButtonText != null)
            {
                playHeartBeatButtonText.GetComponent<TextMeshProUGUI>().text = "Play Heartbeat";
            }

            HideHeartbeatControl();
        }

        /// <summary>
        /// Play the animation based on the string parameter.
        /// </summary>
        /// <param name="targetAnim">targeted animation name</param>
        /// <param name="value">value passed to the animation speed</param>
        public void PlayTargetAnimation(string targetAnim, float value)
        {
            // A null or empty state name returns before the animator is touched.
            if (string.IsNullOrEmpty(targetAnim))
            {
                return;
            }

            animator.SetFloat("HeartbeatRate", value);
            // Animator.CrossFade blends into the state over 0.2 of the target state's length
            // rather than switching at once.
            animator.CrossFade(targetAnim, 0.2f);
        }

        /// <summary>
        /// Change the pinned information based on the index.
        /// </summary>
        /// <param name="index">textInformation index</param>
        public void SetInfo(int index)
        {
            // Selecting the pin that is already current does nothing. ShowMenu and the -1 start
            // value let index 0 through the first time.
            if (index == currentIndex)
            {
                return;
            }

            if (!enableInfoPanel)
            {
                enableInfoPanel = true;
                infoPanel.SetActive(true);
            }

            // Exactly one description stays active. An index outside the array hides them all but
            // still opens the panel and becomes currentIndex.
            for (int i = 0; i < textInformation.Length; i++)
            {
                if (index == i)
                {
                    textInformation[i].SetActive(true);
                    // Showing a description stops the heartbeat, which also hides the heartbeat
                    // panel, and collapses the menu if it is open.
                    StopHeartbeat();
                    if (enableMenu)
                    {
                        HideMenu();
                    }
                }
                else
                {
                    textInformation[i].SetActive(false);
                }
            }

            currentIndex = index;
        }

        /// <summary>
        /// Shorthand for changing the pinned information.
        /// </summary>
        public void PreviousInfo()
        {
            // Wraps below zero to the last pin. With 5 pins, index 0 goes to 4, and the -1 start
            // value gives -2, which also goes to 4.
            int index = currentIndex - 1;

            if (index < 0)
            {
                index = pinList.Length - 1;
            }

            SetInfo(index);

            if (cameraNavigation != null)
            {
                ResetModel();
                cameraNavigation.SetCameraPosition(index);
            }
        }

        /// <summary>
        /// Shorthand for changing the pinned information.
        /// </summary>
        public void NextInfo()
        {
            // Wraps past the end to 0. With 5 pins, index 4 goes to 0, and the -1 start value goes
            // to 0.
            int index = currentIndex + 1;

            if (index >= pinList.Length)
            {
                index = 0;
            }

            SetInfo(index);

            // The model is reset before the camera moves, so each pin's camera position is taken
            // relative to the default pose.
            if (cameraNavigation != null)
            {
                ResetModel();
                cameraNavigation.SetCameraPosition(index);
            }
        }

        /// <summary>
        /// Hides the pinned information panel.
        /// </summary>
        public void HideInfoPanel()
        {
            enableInfoPanel = false;
            infoPanel.SetActive(false);
        }

        /// <summary>
        /// Reset all animations.
        /// </summary>
        public void Reset()
        {
            // Returns every feature to its off state; HidePins also closes the info panel and
            // calls the camera with -1.
            CloseHeart();
            HidePins();
            StopHeartbeat();
            HideBloodFlow();
            HideCycle();
            ResetModel();
        }

        /// <summary>
        /// Reset the model to its original position, scale and rotation.
        /// </summary>
        private void ResetModel()
        {
            // There is nothing to reset without a model, for example if AR mode found no
            // "HumanHeartContainer".
            if (humanHeartContainer == null)
            {
                return;
            }
            
            // Set the position of the model based on App Mode and given Platform
            if (appMode == AppSettings.AppMode.AR)
            {
                modelPosition = new Vector3(0, 1.7f, 0);
                modelScale = 1f;
            }
            else
            {
                modelPosition = new Vector3(0, 2, 0);
                modelScale = 1.5f;
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    modelScale = 1.4f;
                }
            }
            
            // Reset position/rotation/scale
            humanHeartContainer.transform.position = modelPosition;
            humanHeartContainer.transform.eulerAngles = new Vector3(0, 0, 0);
            humanHeartContainer.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
        }

        /// <summary>
        /// Shows the help panel.
        /// </summary>
        public void SetHelpPanel()
        {
            enableHelpPanel = !enableHelpPanel;

            if (enableHelpPanel)
            {
                // enableHelpPanel is already true here, so HideMenu takes its help branch and
                // clears the menu button's navigation.
                HideMenu();
                helpPanel.SetActive(true);
                Help();

                // Selects which input instructions to show: the mobile text on iOS and Android,
                // the default text elsewhere.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    if (appMode == AppSettings.AppMode.Accessibility)
                    {
                        defaultInputText.SetActive(false);
                        mobileInputText.SetActive(true);
                    }
                    else
                    {
                        defaultInputText.SetActive(false);
                        mobileInputText.SetActive(true);
                    }
                }
                else
                {
                    defaultInputText.SetActive(true);
                    mobileInputText.SetActive(false);
                }

                // The zoom panel is hidden while help is open and shown again when help closes.
                zoomPanel.SetActive(false);
            }
            else
            {
                helpPanel.SetActive(false);
                // Closing help reopens the menu, which also resets the model and hides the pins
                // and info panel.
                ShowMenu();
                zoomPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the scrollable help information.
        /// </summary>
        public void Help()
        {
            help.SetActive(true);
            about.SetActive(false);
            // Selecting the text object lets keyboard input and speech act on the help content.
            eventSystem.SetSelectedGameObject(helpText.gameObject);
        }

        /// <summary>
        /// Shows the scrollable about information.
        /// </summary>
        public void About()
        {
            help.SetActive(false);
            about.SetActive(true);
            // Selecting the text object lets keyboard input and speech act on the about content.
            eventSystem.SetSelectedGameObject(aboutText.gameObject);
        }
    }
}
