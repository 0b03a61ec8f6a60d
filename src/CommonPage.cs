using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Xml;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Autodesk.Internal.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Autodesk.Internal.InfoCenter;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookContent.TabManagement;
using Autodesk.Inventor.Util;
using Autodesk.Inventor.InvIPC;
using System.Diagnostics;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Inventor.InvAIRLookContent.macro;
using Autodesk.UIModel;
using Autodesk.Inventor.InvAIRLookContent.AppMenu;

namespace Autodesk.Inventor.InvAIRLookContent
{
    #region CommonPage Class
    /// <summary>
    /// The CommonPage class is responsible for all content pieces that are not view specific.
    /// 
    /// This will decide what ribbon should be visible and since buttons will come from the C++ interface via DrawUi,
    /// these buttons will pass the clicked item internalname to the C++ interface
    /// </summary>
    public abstract class CommonPage : Decorator
    {
        #region Member Variables
        // Dictionary of all Ribbons that we will be adding to this Page.
        private readonly Dictionary<string, InvFlowRibbonControl> m_ribbons = new Dictionary<string, InvFlowRibbonControl>();

        // Command Handler for all of our buttons.
        protected BridgeCommandHandler m_BridgeCmdHandler = null;

        private static CommonPage s_CommonPage = null;

        // Message Handler that allows us to internally send messages to the OEM wrapper.
        protected static IRibbonMessages s_RibbonMessageHander = null;

        // Boolean that tells if the app is in a CleanScreen mode (which hides our ribbon)
        protected static bool m_bCleanScreenMode = false;

        // The User's current preferance for our AutoHideMode
        protected RibbonAutoHideMode m_RibbonAutoHideMode = RibbonAutoHideMode.None;

        // Handles all ToolTipHelp related things and all activity for the basic ToolTip properties below.
        // This is static so Libs and OEM wrappers can call the handler within this ribbon page to set/get tooltips, shortcut keys so on.
        protected static ToolTipHelpHandler s_ToolTipHelpHandler = new ToolTipHelpHandler();

        // InfoCenter Specialized Controls
        protected static AppFrameSearch s_SearchTextBox = null;

        // Our Right Mouse Menu Handler Object.
        private RibbonMenuHandler m_contextMenuHandler = null;

        // Active InvFlowRibbon based on current active environment.
        private InvFlowRibbonControl m_activeRibbon = null;

        private static IClicUi _clicUiInstance = null;
        #endregion

        #region Events
        /// <summary>
        /// Called when system icon color changes
        /// </summary>
        public static event delegate_SysIconColorChanged SysIconColorChanged;

        public static bool StopUpdatingRibbonUI { get; set; }
        public static bool BlockRibbonSwitching { get; set; }
        public static bool StopTabVisibilityChange { get; set; }
        public static bool ApplicationIsReady { get; private set; }
        #endregion

        #region Class Constructor
        /// <summary>
        /// CommonPage Constructor
        /// </summary>
        protected CommonPage(IRibbonMessages ribbonMessages, int iIconColorTheme, int iRibbonAppearance, int iColorTheme)
        {
            // The most recently constructed page becomes the singleton returned by Instance.
            s_CommonPage = this;

            // Pass our Message Handler to our generic one.
            RibbonMessageHandler = ribbonMessages;

            // Over-ride the InvFlowRibbonUtil's default MessageDispatcher with this one
            InvFlowRibbonUtil.MessageDispatcher = LocalBridgeCmdHandler;

            // This needs to be called before creating the icons for the ribbon.
            InvFlowRibbonControl.UseColorIcons(iIconColorTheme > 0);

            // A theme value of 0 selects dark in both managers; any other value selects light.
            UIMThemeManager.Instance.SetCurrentTheme(iColorTheme == 0 ? UIModelColorThemeType.Dark : UIModelColorThemeType.Light);
            InvThemeManager.Instance.SetCurrentTheme(iColorTheme == 0 ? InvThemeType.Dark : InvThemeType.Light);

            SetRibbonAppearance(iRibbonAppearance);

            // An InvalidOperationException from either call is ignored, so construction continues.
            // Ribbon persistence is then handled per ribbon in InitializeRibbonContent instead of
            // through ComponentManager.Ribbon.
            try {
                ComponentManager.AddPersistentObjectSource(QATUtil.QATPersistentSource);
                ComponentManager.RemovePersistentObjectSource(ComponentManager.Ribbon);
            } catch (InvalidOperationException) { }                       
        }       

        public static IClicUi ClicUiInstance
        {
            get { return _clicUiInstance; }
            set
            {
                _clicUiInstance = value;
                var clicUiHandler = CommonPage.ClicUiHandler.ClicUiHandlerInstance;

                if (_clicUiInstance != null)
                {                   
                    if (clicUiHandler != null)
                    {
                        // Every assignment of a non-null instance subscribes the handler again,
                        // and nothing here unsubscribes from a previously assigned instance.
                        _clicUiInstance.ClicUiDisplay += new ClicUiDisplayHandler(clicUiHandler.ClicControl_ClicUiDisplay);
                    }
                }
            }
        }

        public class ClicUiHandler : ICommand
        {
            private static ClicUiHandler _instance = null;
            private ClicControl cliccontrol = null;
            private RibbonItemControl ribbonitemcontrol = null;
            List<RibbonMenuItem> menuitems = new List<RibbonMenuItem>();
            public event EventHandler CanExecuteChanged;

            public static ClicUiHandler ClicUiHandlerInstance
            {
                get { return _instance; }
            }

            static ClicUiHandler()
            { 
                _instance = new ClicUiHandler();
            }

            public ClicUiHandler()
            {
            }

            internal void Initialize()
            {                
                ComponentManager.InfoCenterToolBar.WebServicesLoginButton.DropDownOpened += WebServicesLoginButton_DropDownOpened;                

                if (CommonPage.ClicUiInstance != null)
                {
                    CommonPage.ClicUiInstance.ClicUiDisplay += new ClicUiDisplayHandler(ClicControl_ClicUiDisplay);
                }
            }

            internal void ClicControl_ClicUiDisplay(object sender, IClicUiEventArgs e)
            {
                // The menu items are rebuilt from scratch on each display event. Each item's Tag
                // holds the action that Execute sends back.
                menuitems.Clear();

                foreach (var val in e.FixedUi.MenuItems)
                {
                    var mi = new RibbonMenuItem()
                    {
                        Text = val.Text,
                        IsEnabled = val.Enabled,
                        Tag = val.Action
                    };

                    mi.CommandHandler = this;

                    menuitems.Add(mi);
                }

                // The control update runs synchronously on the toolbar's dispatcher. If the
                // toolbar or its dispatcher is null, the items are still rebuilt but nothing is
                // displayed.
                ComponentManager.InfoCenterToolBar?.Dispatcher?.Invoke(() =>
                {
                    DisplayClicUi(e.TemporalUi);
                }
                );
            }
            
            private void WebServicesLoginButton_DropDownOpened(object sender, EventArgs e)
            {
                WebServicesLoginButton button = sender as WebServicesLoginButton;

                if (button == null)
                {
                    return;
                }

                // With no items, the drop-down gets no separator either.
                if (menuitems.Count <= 0)
                {
                    return;
                }

                button.Items.Add(new RibbonSeparator());

                foreach (var mi in menuitems)
                {
                    button.Items.Add(mi);
                }
            }

            private SolidColorBrush FromRgb(Color color)
            {
                // Alpha is dropped, so every brush built here is fully opaque whatever the source
                // color's alpha.
                return new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
            }

            internal void DisplayClicUi(IClicTemporalUi temporalUi)
            {
                CreateControl(temporalUi);

                // CreateControl leaves the control null when the toolbar item is not found yet.
                // Display is skipped, and creation is tried again on the next event.
                if (cliccontrol == null)
                {
                    return;
                }

                cliccontrol.ClicBackgroundBrush = FromRgb(temporalUi.Style.Normal.BackgroundColor);
                cliccontrol.ClicBorderBrush = FromRgb(temporalUi.Style.Normal.BorderColor);
                cliccontrol.ClicForegroundBrush = FromRgb(temporalUi.Style.Normal.FontColor);

                cliccontrol.ClicHoverBackgroundBrush = FromRgb(temporalUi.Style.Hover.BackgroundColor);
                cliccontrol.ClicHoverBorderBrush = FromRgb(temporalUi.Style.Hover.BorderColor);
                cliccontrol.ClicHoverForegroundBrush = FromRgb(temporalUi.Style.Hover.FontColor);

                cliccontrol.mText.FontFamily = new FontFamily(temporalUi.Style.FontFamily);
                cliccontrol.mText.FontSize = temporalUi.Style.FontSize;

                if (temporalUi.Style.FontBold)
                {
                    cliccontrol.mText.FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    cliccontrol.mText.FontWeight = System.Windows.FontWeights.Normal;
                }
                if (temporalUi.Style.FontItalic)
                {
                    cliccontrol.mText.FontStyle = System.Windows.FontStyles.Italic;
                }
                else
                {
                    cliccontrol.mText.FontStyle = System.Windows.FontStyles.Normal;
                }

                cliccontrol.mText.Text = temporalUi.Text;
                cliccontrol.ImageUriPath = temporalUi.Badge;
                cliccontrol.UserData = temporalUi.Action;

                // The toolbar item and the embedded control are shown or hidden together, so an
                // empty slot is never left in the toolbar.
                if (temporalUi.Display)
                {
                    cliccontrol.Visibility = Visibility.Visible;
                    ribbonitemcontrol.Visibility = Visibility.Visible;
                }
                else
                {
                    cliccontrol.Visibility = Visibility.Collapsed;
                    ribbonitemcontrol.Visibility = Visibility.Collapsed;
                }
            }

            private void CreateControl(IClicTemporalUi temporalUi)
            {
                // The control is created once and then only restyled on later events.
                if (cliccontrol != null)
                {
                    return;
                }

                ribbonitemcontrol = AcUtil.FindChildById(ComponentManager.InfoCenterToolBar, "ID_IC_ClicUIButton") as RibbonItemControl;
                
                if (ribbonitemcontrol == null)
                {
                    return;
                }

                cliccontrol = new ClicControl();
                cliccontrol.UserData = temporalUi.Action;
                cliccontrol.mButton.Click += Cliccontrol_Click;

                // The width tracks the toolbar height. For example, a 30-unit high toolbar gives a
                // 54-unit wide control.
                double width = 1.8 * ComponentManager.InfoCenterToolBar.Height;

                DockPanel dockpanel = AcUtil.FindChildByType(ribbonitemcontrol, typeof(DockPanel)) as DockPanel;

                if (dockpanel != null)
                {
                    if (dockpanel.Children.Count > 0)
                    {
                        // Any native window hosted in the slot is destroyed before the children
                        // are cleared, since removing the host alone does not destroy its native
                        // window.
                        HwndHost host = dockpanel.Children[0] as HwndHost;

                        if (host != null && host.Handle != IntPtr.Zero)
                        {
                            AcUtil.DestroyWindow(host.Handle);
                        }

                        dockpanel.Children.Clear();
                    }

                    dockpanel.Children.Add(cliccontrol);

                    cliccontrol.Width = width;
                    dockpanel.Width = width;
                    ribbonitemcontrol.Width = width;
                }
            }

            private void Cliccontrol_Click(object sender, RoutedEventArgs e)
            {
                if (cliccontrol == null)
                {
                    return;
                }

                int x = 0;
                int y = 0;
                int width = (int)cliccontrol.ActualWidth;
                int height = (int)cliccontrol.ActualHeight;

                Point ptTopLeft = cliccontrol.PointToScreen(new Point(0, 0));
                var source = PresentationSource.FromVisual(cliccontrol);

                if (source != null)
                {
                    if (source.CompositionTarget != null)
                    {
                        Point ptCtrlTopLeftInDevice = source.CompositionTarget.TransformFromDevice.Transform(ptTopLeft);
                        x = (int)ptCtrlTopLeftInDevice.X;
                        y = (int)ptCtrlTopLeftInDevice.Y;
                    }

                    // With a presentation source, width and height become the right and bottom
                    // edges rather than sizes. For example, x 100 with width 54 sends 154. Without
                    // a source, x and y stay 0 and the plain sizes are sent.
                    width = width + x;
                    height = height + y;
                }

                CommonPage.ClicUiInstance?.SendUiAction(cliccontrol.UserData as byte[], x, y, width, height);
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                RibbonMenuItem item = parameter as RibbonMenuItem;

                if (item == null)
                {
                    return;
                }

                // Menu actions carry no screen rectangle, so all four values are 0.
                CommonPage.ClicUiInstance?.SendUiAction(item.Tag as byte[], 0, 0, 0, 0);
                CanExecuteChanged?.Invoke(this, new System.EventArgs());
            }
        }
 
        /// <summary>
        /// Exchange command
        /// </summary>
        public class ExchangeCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public ExchangeCommand()
            {
                // CanExecute always returns true, so the event is never raised here.
                if (CanExecute(false)==false)
                {
                    CanExecuteChanged?.Invoke(this, new System.EventArgs());
                }
            }
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                ContentUtil.RibbonTerm.ExecuteCommand("LaunchAppStoreCmd");
            }  
        }
        #endregion

        /// <summary>
        /// Terminates the active command when the Escape key arrives as text input.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            // Input already handled by a child is ignored, so the active command is not terminated
            // twice.
            if (e.Handled || string.IsNullOrEmpty(e.Text))
            {
                return;
            }

            // Only the first character is checked, taken as a virtual-key code; the Escape
            // character has the same code as the Escape key.
            Key key = KeyInterop.KeyFromVirtualKey(e.Text[0]);

            if (key == Key.Escape)
            {
                ContentUtil.RibbonTerm.TerminateActiveCommand();
            }
        }

        /// <summary>
        /// This method handles the call backs for when the IdleLoop is called in our InvAIRLookInterface.
        /// This should always be here, and upon that call, we will need to do a full Ribbon Content update,
        /// since at this point any commands executed by a user was completed and depending on the command,
        /// all of our internal cached values are outdated and need to be updated.
        /// I hate that this has to be called, but through experiementation we discovered that updating on
        /// mouse events was not enough because the mouse event is called before the command is completed,
        /// which means that the cached value that is retrieved is still the old value and not the new updated
        /// value.
        /// </summary>
        public virtual void OnIdleCmdUpdateUi()
        {
            // Delayed bitmap creation covers the whole idle update and is reset to None
            // afterwards.
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.DelayCreation);
            UpdateUIHelper.Instance.OnIdleCmdUpdateUi();
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.None);
        }

        /// <summary>
        /// Sets the initial docking position and state of the ribbons.
        /// </summary>
        public void InitUIPreferences(int dockState, int dockPos)
        {
            InvFlowRibbonControl.SetRibbonDockPosition((RibbonDockPosition)dockPos);
            InvFlowRibbonControl.SetRibbonDockState((RibbonDockState)dockState);
        }

        /// <summary>
        /// Id of the active ribbon, or an empty string if there is none.
        /// </summary>
        public string RibbonName
        {
            get
            {
                if (ActiveRibbon != null)
                {
                    return ActiveRibbon.Id;
                }
                return string.Empty;
            }
        }

        #region Helper Methods
        /// <summary>
        /// This returns the container the InvFlowRibbonControls (ribbons) are added to.
        /// This allows anykind of panel type to be made and be able to hold ribbons.
        /// </summary>
        protected abstract MultipleRibbonsPanel GetRibbonPanel();

        /// <summary>
        /// This method returns a list of the embedded OEM ribbon names. These
        /// names are used for the Ribbon Customization code.
        /// </summary>
        protected abstract string[] GetOEMRibbonNames();
        protected abstract IntPtr[] GetOEMRibbonXamlDataPtrs();
        protected abstract Int32[] GetOEMRibbonXamlDataLengths();

        /// <summary>
        /// This returns the list of InvFlowRibbonControls that the OEM/App will be adding to this singleton.
        /// </summary>
        public Dictionary<string, InvFlowRibbonControl> RibbonDictionary
        {
            get { return m_ribbons; }
        }

        /// <summary>
        /// This returns a singleton of this CommandHandler. This allows us to preset the Message
        /// Dispatcher from the OEM wrapper.
        /// </summary>
        public virtual BridgeCommandHandler BridgeCmdHandler
        {
            get { return LocalBridgeCmdHandler; }   // Called from OEM wrapper
        }

        // Access the keyboard/command handler stuff now. This is a miss since it could create the object, dependent of call order.
        // which will effectively stop the OEM from setting the more-derived Bridge cmd handler object.
        private BridgeCommandHandler LocalBridgeCmdHandler
        {
            get
            {
                // The handler is created on first access, including from the constructor. A
                // handler set afterwards in m_BridgeCmdHandler is not seen by the dispatcher
                // installed there.
                if (null == m_BridgeCmdHandler)
                {
                    m_BridgeCmdHandler = new BridgeCommandHandler();
                }
                return m_BridgeCmdHandler;
            }
        }

        /// <summary>
        /// This is a singleton for this ribbon object. It will be useful for the OEM ribbons
        /// that have several different versions of our ribbon, or when we want to share data
        /// across of different ribbon pages (like OemPage and LookPage within IV).
        /// </summary>
        public static CommonPage Instance
        {
            get { return s_CommonPage; }
        }

        // Just a handy wrapper around UpdateUIHelper
        public bool NeedsFullUpdate
        {
            get { return UpdateUIHelper.Instance.NeedsFullUpdate; }
            set { UpdateUIHelper.Instance.NeedsFullUpdate = value; }
        }

        public void MarkRibbonToUpdate(string strRibbonId)
        {
            UpdateUIHelper.Instance.MarkRibbonToUpdate(strRibbonId);
        }

        public void SetMRUDisplayEnabled(bool bDisplay)
        {
            AppFileBrowser.UpdateAppMenuDocListControls(DocumentListType.RecentDocumentsList, bDisplay);
        }

        public void SetOpenDocumentsDisplayEnabled(bool bDisplay)
        {
            AppFileBrowser.UpdateAppMenuDocListControls(DocumentListType.OpenDocumentsList, bDisplay);
        }

        public static IRibbonMessages RibbonMessageHandler
        {
            get { return s_RibbonMessageHander; }
            set { s_RibbonMessageHander = value; }
        }

        /// <summary>
        /// This handles all ToolTipHelp Related Methods within this Ribbon Page. This is static so any Lib or OEM Wrapper can
        /// directly call this, independent of what UiEnvironment the InvFlowRibbonControl instance is using.
        /// 
        /// This is necessary since we need to disable ToolTipHelp by default and we dont want to rely on someone else to turn this off.
        /// </summary>
        public static ToolTipHelpHandler GetToolTipHelpHandler()
        {
            return s_ToolTipHelpHandler;
        }        

        /// <summary>
        /// Returns the specialized InfoCenter search text box.
        /// </summary>
        public static AppFrameSearch GetSearchTextBox()
        {
            return s_SearchTextBox;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// This static type constructor will make sure our customized InvFlowRibbonItem is 
        /// installed before any of the generic rendering code has touched it.
        /// (It creates bitmaps if we don't do this.)
        /// </summary>
        static CommonPage()
        {
            // Append our InvFlowRibbonItem Type Creator with our InvFlowRibbonItemType enumeration.
            InvFlowRibbonItem.InstallFlowRibbonItemCreator();

            // Override Flow Resources
            ResourceModules.OverrideFlowResources();

            // Static setup runs before any instance exists, so the item creator and resource
            // overrides are in place before the first ribbon item is built.
            RibbonEvents.Instance.RibbonInitialized += new delegate_RibbonInitialized(OnRibbonInitialized);

            MacroCmdsUtil.Instance.Initialize();

            ComponentManager.HelpButton.DropDownOpened += new EventHandler<EventArgs>(HelpButton_DropDownOpened);

            ComponentManager.PropertyChanged += ComponentManager_PropertyChanged;

            // Nearest-neighbor scaling is only used when monitors have different DPI.
            if (UIUtil.IsMultipleDPI())
            {
                ComponentManager.Settings.ImageScalingMode = BitmapScalingMode.NearestNeighbor; // this is applied to x2, x3 images.
            }
            ADPUtil.Initialize();
        }

        private static void ComponentManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InfoToolbar toolbar = ComponentManager.InfoCenterToolBar;

            if (toolbar == null)
            {
                return;
            }

            // The handler is one-shot. It unsubscribes as soon as the InfoCenter toolbar exists,
            // so the button setup below runs once.
            ComponentManager.PropertyChanged -= ComponentManager_PropertyChanged;

            List<RibbonButton> buttons = toolbar.Items.OfType<RibbonButton>().ToList();

            var CommunicationCenterToolBarButton = buttons.FirstOrDefault(b => b.Id == "ID_IC_CommunicationCenterButton");
            
            if (CommunicationCenterToolBarButton != null)
            {
                CommunicationCenterToolBarButton.IsVisible = false;
            }

            var FavoritesToolBarButton = buttons.FirstOrDefault(b => b.Id == "ID_IC_FavoritesButton");

            if (FavoritesToolBarButton != null)
            {
                FavoritesToolBarButton.IsVisible = false;
            }

            var ExchangeAppsToolBarButton = buttons.FirstOrDefault(b => b.Id == "ID_IC_ExchangeButton");

            if (ExchangeAppsToolBarButton != null)
            {
                ExchangeAppsToolBarButton.CommandHandler = new ExchangeCommand();
            }

            var clicUiHandler = CommonPage.ClicUiHandler.ClicUiHandlerInstance;

            if (clicUiHandler != null)
            {
                clicUiHandler.Initialize();
            }
        }

        private static bool _InitializeHighlightNewManager()
        {
            // ReSharper disable once StringLiteralTypo
            const string invDefaultPath = "/InvAIRLookContent;component/Resources/HighlightNew/";
            return HighlightNewManager.Initialize(invDefaultPath);
        }
        #endregion       

        /// <summary>
        /// Hides the import file command of the assembly ribbon.
        /// </summary>
        private void HideAppImportFileCmdInAssembly()
        {
            RibbonItem item = FlowRibbonControl.GetRibbonById("Assembly")?.FindTab("id_TabManage")?.FindPanel("id_PanelA_ToolsInsert")?.FindItem("AppImportFileCmd");

            if (item != null)
            {
                item.IsVisible = false;
            }
        }

        /// <summary>
        /// This initializes a ribbon with content through Xaml if the data is available and also
        /// a full Customize xml string. This string represents the customize.xml file that is passed down
        /// on the initialization of the application (which is also handled by the base environment wrappers).
        /// The Customize.xml is a file that is saved everytime the 'Customize User Interface' dialog is
        /// closed and is made to serialized user ribbon changes (that way when you log back in, they are
        /// defaulted.
        /// </summary>
        /// <param name="strCustomizeXmlString">
        /// Xml string representation of the customization data.
        /// </param>
        public virtual void InitializeRibbonContent(string strCustomizeXmlString)
        {
            // Further InvFlowRibbonItem creations will not need bitmaps yet.
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.DelayCreation);

            // Initialize our 'memory' file browser class so it can reset when a new instance
            // of our invavirlookcontent dll is reloaded into the application (possible)
            AppFileBrowser.Initialize();

            // Set up our Ribbon Contextual Menu Handlers now
            m_contextMenuHandler = new RibbonMenuHandler(this);

            // Load our Customization Data into the memory stream.
            XmlDocument customizeDocument = LoadXmlDocument(strCustomizeXmlString);

            // Go through all of our ribbons and Load their Xaml Data into them,
            foreach (InvFlowRibbonControl ribbon in GetRibbonPanel().Children.OfType<InvFlowRibbonControl>())
            {                
                // The last visible child becomes the current and active ribbon. At least one child
                // must be visible, because ActiveRibbon.Id is read after the loop.
                if (ribbon.Visibility == Visibility.Visible)
                {
                    FlowRibbonControl.SetCurrentRibbon(ribbon);
                    m_activeRibbon = ribbon;
                }

                // Add the Ribbon into our global Ribbons collection list for 'GetOrCreateRibbon'.
                // The GetOrCreateRibbon function is basically a .ActiveRibbon, but works for all environments.
                FlowRibbonControl.Ribbons().Add(ribbon);
                // The ribbon's Id is the key used by GetRibbon, SwitchRibbon and the file name in
                // GetRibbonFileName.
                RibbonDictionary.Add(ribbon.Id, ribbon);

                LoadRibbon(ribbon, customizeDocument);    // Load up our real content for this ribbon.

                // Add an event listener for AutoHide Mode changes
                ribbon.PropertyChanged += InvFlowRibbonControl_PropertyChanged;

                // Add Event Handler for Right-Mouse Clicking for each InvFlowRibbonControl
                ribbon.AddContextMenuHandler(m_contextMenuHandler);
                ribbon.Loaded += InvFlowRibbonControl_Loaded;
                QATUtil.QATPersistentSource.CheckForSeparators(ribbon.Id);
            }

            HideAppImportFileCmdInAssembly();
            // Customization is applied after every ribbon is loaded and the Assembly import
            // command is hidden. Persistent sources and QAT sources are registered only after
            // that, so they see the customized content.
            InitializeRibbonCustomization(customizeDocument);

            // adding source for all ribbons to ComponentManager
            foreach (string strRibbonName in RibbonDictionary.Keys)
                ComponentManager.AddPersistentObjectSource(RibbonDictionary[strRibbonName]);

            foreach (string strRibbonName in RibbonDictionary.Keys)
                QATUtil.UpdateQatSource( strRibbonName, customizeDocument );

            // This requires an active ribbon; with no visible child ribbon it throws.
            QATUtil.QATPersistentSource.CurrentRibbon = ActiveRibbon.Id;

            // For our memory command handler.
            Autodesk.Windows.ComponentManager.CommandHandler = GlobalCommandHandler.Initialize(BridgeCmdHandler);

            // Initialize any registered global tabs after all ribbon creation/customizations are complete
            InitializeGlobalTabs();

            _InitializeHighlightNewManager();

            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.None);

            // Fix for 1-CQ1IE6 This call is not really intended for this purpose
            InvControls.CleanCacheMap();
        }

        private void InvFlowRibbonControl_Loaded(object sender, RoutedEventArgs e)
        {
            InvFlowRibbonControl ribbon = sender as InvFlowRibbonControl;
            if (ribbon is not null)
            {
                // The Loaded handler is one-shot: it removes itself, so the separator check
                // removal and the panel and override updates run only on the first load of each
                // ribbon.
                QATUtil.QATPersistentSource.RemoveCheckForSeparators(ribbon.Id);
                // dispatch update queue notification
                ribbon.UpdateItemsInCustomizedPanel();
                ribbon.Loaded -= InvFlowRibbonControl_Loaded;
                // fix for 16-JYCQ6K, it immediately updates all items in OEM panel.
                ribbon.UpdateOverrideProperties();
            }
        }

        /// <summary>
        /// Callback for when the current active InvFlowRibbonControl changes its .AutoHideMode
        /// so we can cache it locally and use for Clean-Screen Mode
        /// </summary>
        private void InvFlowRibbonControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only AutoHideMode changes are cached, and they are read from the active ribbon even
            // when another ribbon raised the event.
            if (e.PropertyName == "CurrentAutoHideMode" && ActiveRibbon != null)
            {
                AutoHideModeChanged(ActiveRibbon.CurrentAutoHideMode);
            }
        }

        /// <summary>
        /// Process keyboard messages (TAB/Access keys).
        ///
        /// Should be called by method within DLL which has TranslateAccelerator method.
        ///
        /// Return true if message has been handled.
        /// </summary>
        public bool ProcessKey(
            uint messageId,   // the window message
            IntPtr wParam,    // the message w param
            IntPtr lParam,    // the message l param
            IntPtr hwnd)      // the window holding the ribbon
        {
            return ComponentManager.ProcessKey(messageId, wParam, lParam, hwnd);
        }

        /// <summary>
        /// Checks if the focussed element is being used in the ribbon. If not we give priority to the main window.
        /// </summary>
        public bool RibbonWantToHandleKeyboardEvent()
        {
            FrameworkElement focusElement = Keyboard.FocusedElement as FrameworkElement;

            if (focusElement != null && focusElement.DataContext is RibbonItem)
            {
                // Focused element --> RibbonItem --> Pass the KeyDown event to ribbon for easy access key handling.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method for IdleActionHandler to know if opened Popup-window is holding on to specific key combination.
        /// Only applying this to context menus, combo boxes, red menu(s) - not yellow menu.
        /// </summary>
        public bool RibbonHasPopupOpened()
        {
            return InvFlowRibbonControl.GetPopupOpenedFlag();
        }

        #region Host Window Helper Functions

        /// <summary>
        /// used by Inv for high contrast detection, because it listens 'externally' and
        /// is sent to all 'ribbon' objects.
        ///
        /// </summary>
        public static void SetUseColorIcons(bool useColorIcons)
        {
            if (useColorIcons != UseColorIcons())
            {
                InvFlowRibbonControl.UseColorIcons(useColorIcons);

                if (SysIconColorChanged != null)
                {
                    SysIconColorChanged();
                }
            }
        }

        /// <summary>
        /// This is called by the HostForm to determine if colored icons should be used.
        /// </summary>
        /// <returns>true to use colored icons</returns>
        public static bool UseColorIcons()
        {
            return InvFlowRibbonControl.UseColorIcons();
        }

        public InvFlowRibbonControl GetRibbon(string ribbonName)
        {
            // A null or empty name means the active ribbon; an unknown name returns null.
            if (string.IsNullOrEmpty(ribbonName))
            {
                return ActiveRibbon;
            }

            if (RibbonDictionary.ContainsKey(ribbonName))
            {
                return RibbonDictionary[ribbonName];
            }

            return null;
        }
        public void SetUndoButtonStack(Tuple<string, int>[] undoStack)
        {
            QATUtil.SetUndoButtonStack(undoStack);
        }

        public void SetRedoButtonStack(Tuple<string, int>[] redoStack)
        {
            QATUtil.SetRedoButtonStack(redoStack);
        }

        /// <summary>
        /// This is used when the environment is switched out.
        /// </summary>
        public void SwitchRibbon(string ribbonName)
        {
            if (BlockRibbonSwitching)
                return;
            // Switching is a no-op when it is blocked, when there is no active ribbon, when the
            // target is already active, or when the id is unknown. Every other ribbon is
            // collapsed.
            if (m_activeRibbon != null && ribbonName != m_activeRibbon.Id && RibbonDictionary != null && RibbonDictionary.ContainsKey(ribbonName))
            {
                foreach (string sKey in RibbonDictionary.Keys)
                {
                    InvFlowRibbonControl theRibbon = RibbonDictionary[sKey];
                    if(theRibbon != null)
                    {
                        if (theRibbon.Id == ribbonName)
                        {

                            // Ribbon windows are disabled and QAT state is saved before the new
                            // ribbon becomes visible, so the QAT of the outgoing ribbon is kept.
                            ContentUtil.RibbonTerm.DisableRibbonWindows();
                            QATUtil.SaveCurrentQATStates();
                            // A ribbon shown for the first time is reflowed before it becomes
                            // visible.
                            if (theRibbon.FirstTimeFlag)
                                theRibbon.ReflowTabs();
                            theRibbon.Visibility = Visibility.Visible;

                            if (Autodesk.Windows.ComponentManager.Ribbon != theRibbon)
                            {
                                FlowRibbonControl.SetCurrentRibbon(theRibbon);
                            }

                            m_activeRibbon = theRibbon;
                        }
                        else
                            theRibbon.Visibility = Visibility.Collapsed;
                    }
                }

                // Assigning the opposite theme and then the saved one makes the final assignment a
                // real change rather than a same-value assignment. The theme is therefore
                // reapplied to every ribbon, including the one just made visible. Both lines must
                // stay together and in this order, or the original theme is not restored.
                var currentTheme = ComponentManager.CurrentTheme; // This fixed a crash, only if we have to change theme.
                ComponentManager.CurrentTheme = InvThemeManager.Instance.CurrentThemeType == InvThemeType.Light ? Autodesk.Internal.Windows.Themes.Dark : Autodesk.Internal.Windows.Themes.Light;
                ComponentManager.CurrentTheme = currentTheme;
                _SetupRibbonHoverOverStyle(); // Added for Docking Mode

                // Non-flow appearances need their flow parameters reapplied for the newly visible
                // ribbon.
                if (FlowRibbonControl.GetRibbonAppearance() != RibbonAppearance.Flow)
                    FlowRibbonControl.SetFlowParameters(FlowRibbonControl.GetRibbonAppearance(), false);

                // The QAT source and the persistent source follow the new ribbon, which RibbonName
                // now reports.
                QATUtil.UpdateQatSource(RibbonName);
                QATUtil.QATPersistentSource.CurrentRibbon = RibbonName;
                InvFlowRibbonUtil.HighlightRibbon(false);
            }
        }
        #endregion

        #region Ribbon Loading Helper Functions
        /// <summary>
        /// This loads up an xml string (represented by XmlDocument) to an XmlDocument object
        /// if the string is not null or empty.
        /// </summary>
        /// <param name="str">Xml content that should be converted to an XmlDocument object.</param>
        /// <returns>
        /// Returns an XmlDocument that can later be passed to LoadXmlFile.
        /// </returns>
        private XmlDocument LoadXmlDocument(string str)
        {
            XmlDocument doc = null;

            if (!string.IsNullOrEmpty(str))
            {
                doc = new XmlDocument();

                try
                {
                    doc.InnerXml = str;
                }
                catch (Exception ex)
                {
                    // Malformed XML gives a null document, the same as an empty string, so callers
                    // load defaults in both cases.
                    doc = null;
                    AssertUtil.WriteLine(ex.Message);
                }
            }

            return doc;
        }

        /// <summary>
        /// This loads all of the XamlData into our ribbons.
        /// </summary>
        /// <param name="strCustomizeString">
        /// String that is passed to LoadXmlDocument to be converted to a document object.
        /// The output of this method is passed into LoadRibbon.
        /// </param>
        private void LoadAllRibbons(string strCustomizeString)
        {
            XmlDocument customizeDocument = LoadXmlDocument(strCustomizeString);

            foreach (InvFlowRibbonControl ribbon in RibbonDictionary.Values.Where(x => x != null))
            {
                LoadRibbon(ribbon, customizeDocument);
            }
        }

        /// <summary>
        /// This attempts to open up the xamlData that is associated with this ribbon object (if it has any)
        /// and load it into this ribbon as a Xaml UIElement. This expects that the root xaml data is a 
        /// FlowRibbonControl so we can simply add the xaml data to our InvFlowRibbonControl.Items collection.
        /// </summary>
        /// <param name="ribbon">Ribbon control to load up.</param>
        /// <param name="customizeXml">
        /// This is only used when the ribbon is about to be created (or loaded) because we need to initialize the ribbon with its
        /// customization data. On subsequent loadings of our ribbons, we load a customized ribbon as Xaml Data, but during
        /// initialization of our Ribbons we need to load in a default.xml ribbon and then apply the customization documents
        /// on top of the ribbons. The reason we cant just load in a default customization document is because the user could
        /// have save ribbon customized in File System but then go to another domain and use Vault, and then if they reset the Ribbon,
        /// vault items would suddenly appear.
        /// </param>
        private void LoadRibbon(InvFlowRibbonControl ribbon, XmlDocument customizeXml)
        {
            InvResourceUtilities.LoadRibbon(GetRibbonFileName(ribbon), ribbon, customizeXml, GetOEMRibbonNames(),
                                            GetOEMRibbonXamlDataPtrs(), GetOEMRibbonXamlDataLengths());
        }

        private string GetRibbonFileName(InvFlowRibbonControl ribbon)
        {
            // For example, the ribbon "Assembly" loads "AssemblyRibbonContent.xaml".
            return ribbon.Id + "RibbonContent.xaml";
        }
        #endregion

        #region Assorted Ribbon Helper Functions
        /// <summary>
        /// This will set the RibbonAppearance as Default (Flow look already appears as is)
        /// We maintain this "look will change" so we know how we were initialized so we don't have to constantly
        /// reload our content when ever the layout changes. Note, that the Ribbons themselves will act depending
        /// on our state in terms of the layout.
        /// </summary>
        public void SetRibbonAppearance(int ribbonAppearance)
        {
            FlowRibbonControl.SetRibbonAppearance((RibbonAppearance)ribbonAppearance);
        }

        /// <summary>
        /// This is a method All call the wrapper classes have to call. This will set the environment's ribbon to its correct
        /// size and/or relative layering topmost (or not so topmost). We do this through their
        /// wrapper classes because each environment does this differently.
        /// </summary>
        /// <param name="newSize">Size of the Host Window</param>
        public void HostWindowResized(Size newSize)
        {
            FlowRibbonControl.HostWindowResized(newSize);
        }

        /// <summary>
        /// This will cause the FlowRibbonControl/RibbonControl to have to recalculate their
        /// child ribbon popup windows positions and sizes
        /// </summary>
        public void HostWindowMoved()
        {
            FlowRibbonControl.HostWindowMoved();
        }

        public int DockPosition
        {
            get
            {
                // With no active ribbon the position reads as 0. Setting the position docks with
                // ApplicationIsReady as passed in.
                if (ActiveRibbon != null)
                    return (int)ActiveRibbon.Dock;
                else
                    return 0;
            }
            set
            {
                FlowRibbonControl.DockRibbon((RibbonDock)value, ApplicationIsReady);
            }
        }

        public static void OnApplicationIsReady()
        {
            ApplicationIsReady = true;
        }

        public bool AutoHideModeChanged(RibbonAutoHideMode mode)
        {
            // During clean screen, mode changes come from the forced AutoHide, not from the user,
            // so they are not cached. This keeps m_RibbonAutoHideMode as the value to return to
            // when clean screen ends.
            if (!m_bCleanScreenMode)
            {
                // Cache the user's requests (so we can toggle back to it)
                m_RibbonAutoHideMode = mode;
            }

            return true;
        }
        #endregion

        private static void HelpButton_DropDownOpened(object sender, EventArgs e)
        {
            // The menu has been opened, so update the state of the menu items.
            RibbonMenuButton button = sender as RibbonMenuButton;

            if (button == null)
            {
                return;
            }
            // if any ribbon menu items exists then get the update for them 
            foreach (RibbonItem item in button.Items)
            {
                // Menu items use the dedicated update. Other items are updated through the generic
                // path with a command id of -1.
                if (item is RibbonMenuItem)
                {
                    UpdateUIHelper.Instance.UpdateRibbonMenuItem(item as RibbonMenuItem);
                }
                else
                {
                    // use command internal id of -1 to get the item text updated.
                    int dummy = -1; 
                    UpdateUIUtil.UpdateItem(item, ref dummy);
                }
            }

            // the updation of underlying command due to change in ribbon representation
            // needs to be done prior to hiding the separators
            foreach (RibbonItem item in button.Items)
            {
                // IsVisible is written only when it differs from the item's availability, so
                // unchanged items raise no notification.
                if (InvControls.GetItemAvailable(item) != item.IsVisible)
                {
                    item.IsVisible = InvControls.GetItemAvailable(item);
                }
            }

            UpdateUIUtil.TrimSeparators(button.Items);

        }

        #region OR AutoCad Alternative Programming Methods

        public virtual void InitializeDrawingStandardImages(Int32[] arrIDs, IntPtr[] arrImages)
        {
            // No-op this because we just pass this arround to the derived OR classes
            // or if two ribbons who are identical in external component handling.
        }

        public void InitializeFileNewItems(string[] strItemTypeKeys, string[] strNames, IntPtr[] smallImages, IntPtr[] images, string[] strInternalNames)
        {
            // Delayed bitmap creation covers the QAT and custom panel setup that follows.
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.DelayCreation);
            AppFileBrowser.InitializeFileNewItems(strItemTypeKeys, strNames, smallImages, images, strInternalNames);
            QATUtil.InitializeQatFileNewItems();
            SetupFileNewCommandsInCustomPanel();
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.None);
        }
        #endregion

        /// <summary>
        /// This will redock our ribbon to the user's preferances. This is catered for Inventor's "CleanScreen"
        /// application mode.
        /// 
        /// NOTE: Will fail if the user has not performed any user-action to the ribbon positon yet.
        /// </summary>
        public void SetRibbonOrientation(int position, int dockState)
        {
            // The active ribbon is passed on as it is, with no null check here.
            CommonRibbonUtils.SetRibbonOrientation(position, dockState, ActiveRibbon);
            ADPUtil.OnSetRibbonOrientation(position, dockState);
        }

        public void OnCleanScreen(bool bEnableCleanScreenMode)
        {
            m_bCleanScreenMode = bEnableCleanScreenMode;
            if (bEnableCleanScreenMode)
            {
                foreach (KeyValuePair<string, InvFlowRibbonControl> pair in RibbonDictionary)
                {
                    pair.Value.EnterCleanScreen();
                }

                // The clean-screen flag was set above, before AutoHideMode is forced.
                // AutoHideModeChanged skips caching while the flag is on, so forcing AutoHide here
                // does not overwrite the user's preference that is restored on leave.
                m_RibbonAutoHideMode = ActiveRibbon.AutoHideMode;
                ActiveRibbon.AutoHideMode = RibbonAutoHideMode.AutoHide;
            }
            else
            {
                // The cached mode goes back to the active ribbon before the flag is cleared for
                // the ribbons. Every ribbon leaves clean screen, but only the active one gets its
                // mode restored.
                ActiveRibbon.AutoHideMode = m_RibbonAutoHideMode;
                foreach (KeyValuePair<string, InvFlowRibbonControl> pair in RibbonDictionary)
                {
                    pair.Value.LeaveCleanScreen();
                }
            }
        }

        public static bool GetCleanScreenMode()
        {
            return m_bCleanScreenMode;
        }

        public virtual void DisplayColor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Just overriding base event on the FlowRibbonTab to keep Inventor's code from crashing
            // on a combo they dont have (IVBINUSER-762)
        }

        public double GetRibbonWidth()
        {
            if (ActiveRibbon != null)
                return ActiveRibbon.ActualWidth;
            // With no active ribbon the width is reported as 0.
            return 0;
        }

        public double GetRibbonHeight()
        {
            if (ActiveRibbon != null)
                return ActiveRibbon.ActualHeight;
            return 0;
        }

        public virtual void LoadFileBrowserOptions(Int32 appMenuDocIconSize, Int32 appMenuDocListOrder)
        {
            // no-op that gets overwritten
        }

        #region Ribbon Controls Id methods
        /// <summary>
        /// Force a Tab to be visible. In contrast to SetTabVisible(), this will also set IsActive to true for the tab. 
        /// </summary>
        public virtual void SetActiveRibbonTab(String tabUid)
        {
            if (ActiveRibbon == null)
            {
                return;
            }


            // Null are empty strings for tab uids are not allowed.
            if (string.IsNullOrEmpty(tabUid))
            {
                return;
            }

            // Unlike SetRibbonTabVisible, this method returns early when there is no active
            // ribbon, even for global tabs. For a global tab it also makes the tab active in the
            // active ribbon when the ribbon contains it.
            GlobalTabItem globalTab = GlobalTabManager.FindTab(tabUid);

            // Is the processing a global tab?
            if (globalTab != null)
            {
                if (globalTab.BlockAPI == false)
                {
                    globalTab.IsVisible = true;
                    RibbonTab tobeActiveTab = ActiveRibbon.FindTab(tabUid);

                    if (tobeActiveTab != null)
                    {
                        if (tobeActiveTab.IsActive == false)
                        {
                            tobeActiveTab.IsActive = true;
                        }
                    }
                }

                return;
            }

            // Is the uid an id of a tab in the current ribbon? 
            RibbonTab to_be_activated = ActiveRibbon.FindTab(tabUid);

            if (to_be_activated != null)
            {
                if (to_be_activated.IsVisible == false)
                {
                    to_be_activated.IsVisible = true;
                }
                if (to_be_activated.IsActive == false)
                {
                    to_be_activated.IsActive = true;
                }
            }
        }

        /// <summary>
        /// API method to set Tab visibility semi-querly feature.
        ///
        /// Value is not cached but re-set continually so we are always up to date so use sparingly.
        ///
        /// Should also overwrite the previous hidden value of what was set in SetTabAvailable().
        /// In other words, if SetTabAvailable() was set to false and then this method is set to
        /// true, show the tab (this will be visible to the user in the IsVisibleChanged as false).
        /// So, in this sense this "Forced" way of doing it overwrites the other "Available" way of doing it.
        /// </summary>
        /// <param name="tabUid"></param>
        public virtual void SetRibbonTabVisible(String tabUid, bool bVis)
        {
            if (StopTabVisibilityChange)
                return;

            // Null are empty strings for tab uids are not allowed.
            if (string.IsNullOrEmpty(tabUid))
            {
                return;
            }

            // Global tabs are handled before the active-ribbon check, so they can be shown or
            // hidden even when no ribbon is active. A BlockAPI global tab silently ignores the
            // request.
            GlobalTabItem globalTab = GlobalTabManager.FindTab(tabUid);

            // Is the processing a global tab?
            if (globalTab != null)
            {
                if (globalTab.BlockAPI == false)
                {
                    globalTab.IsVisible = bVis;
                }

                return;
            }

            if (ActiveRibbon == null)
            {
                return;
            }

            // Is the uid an id of a tab in the current ribbon?
            InvFlowRibbonTab to_be_changed = ActiveRibbon.FindTab(tabUid) as InvFlowRibbonTab;
            if (to_be_changed != null)
            {
                // A tab that is about to be shown may hold stale content. On a ribbon that has
                // never been reflowed the whole ribbon is updated; otherwise only this tab is
                // updated, without a reflow, to avoid flicker.
                if (bVis && to_be_changed.NeedsUpdateAndReflow)
                { 
                    // the method above will not update the current ribbon, since we set NeedsUpdate however dont call reflowtabs() now to avoid flicker
                    if (ActiveRibbon.FirstTimeFlag)
                    {
                        UpdateUIHelper.Instance.UpdateUIRibbon(ActiveRibbon);
                    }
                    else
                    {
                        UpdateUIHelper.Instance.UpdateUiRibbonTab(to_be_changed, false);
                    }
                }

                // Basically set this if we want to HIDE but we dont have any visible panels...
                InvControls.SetForcedOff(to_be_changed, bVis && !to_be_changed.HasAvailablePanels);

                // Based on the state we are and the new state, dont change IsVisible
                // to TRUE if we do have Visible Panels and the ribbon is Visible.
                // If we only have TABS that are visible or forced or not, keep this unvisible
                // until it actually has visible panels. The opposite is also true.
                bool bCalculatedIsVisible = bVis && to_be_changed.HasAvailablePanels;
                
                // IsVisible is written only on a real change, so no change notification is raised
                // when the value is already correct.
                if (to_be_changed.IsVisible != bCalculatedIsVisible)
                {
                    to_be_changed.IsVisible = bCalculatedIsVisible;
                }
            }
        }

        /// <summary>
        /// Sets a tab to be available when a command would bring it up. If this is disabled, the command will
        /// not do anything. This would be used for things like having a specific command that you do not want to be
        /// used and/or does not make sense in certain environment states. In this situation it would be more proper
        /// to call this method. This also is a more querly call since it sets the tab's IsVisible to false (even
        /// in states when the command otherwise would have set the tab's IsVisible to true.
        /// </summary>
        public void SetRibbonTabAvailability(string tabId, bool bAvailable)
        {
            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    // The match ignores case, and the method stops at the first InvFlowRibbonTab
                    // that matches in any ribbon. Tabs with the same id in later ribbons keep
                    // their previous availability. A matching tab that is not an InvFlowRibbonTab
                    // is skipped and the search continues.
                    if (tab.Id.Equals(tabId, StringComparison.OrdinalIgnoreCase))
                    {
                        InvFlowRibbonTab invtab = tab as InvFlowRibbonTab;

                        if (invtab != null)
                        {
                            invtab.IsAvailable = bAvailable;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used to determine queryly if a tab is actually viewable given all of the controlling properties.
        /// </summary>
        /// <param name="tabId"></param>
        public bool IsRibbonTabAvailable(String tabId)
        {
            // Check if tab is available for the active view
            if (string.IsNullOrEmpty(tabId) || ActiveRibbon == null)
            {
                // A null or empty id, or no active ribbon, means the tab is not available.
                return false;
            }

            RibbonTab ribbonTab = ActiveRibbon.FindTab(tabId);
                
            // The tab is reported as available only when it is in the active ribbon and currently
            // visible.
            return (null != ribbonTab) && ribbonTab.IsVisible;
        }

        /// <summary>
        /// Removes the API created items at the start of the given menu items.
        /// </summary>
        /// <param name="menuItems"></param>
        private static void ApplyDefaultMenuContent(RibbonItemCollection menuItems)
        {
            // The menu items that we added from our API will appear first in this collection.
            // As soon as we run into a menu item that was not created by us, we can stop 
            // (removing items after this would undo our Ribbon's resetting; also menu items with
            // API created items have no CommandHandler assigned.)
            foreach (RibbonItem item in menuItems.TakeWhile(x => InvControls.GetIsAPICreated(x)).ToList())
            {
                // Separators are handled in a different way, dont remove them and if your menu
                // item(s) use separator(s), you'll want to manage them yourself.
                RibbonItem itemToRemove = null;

                if (item is RibbonMenuItem)  // if we run into a separator, this should work...
                {
                    RibbonMenuItem itemMenu = item as RibbonMenuItem;

                    if (itemMenu.HasItems)
                    {
                        itemMenu.Items.Clear();
                    }

                    itemToRemove = itemMenu;
                }
                else if (item is FlowRibbonSeparator)
                {
                    // Separators inside the leading API run are removed too. Only the leading run
                    // is affected; later separators stay.
                    itemToRemove = item; // if we run into a separator, remove it
                }

                if (itemToRemove != null)
                {
                    menuItems.Remove(itemToRemove);
                }
            }
        }

        /// <summary>
        /// Utility Method that sets up the Ribbon Application and Help menus to their defaults.
        /// </summary>
        public static void ApplyDefaultMenuContent()
        {
            // The application menu and the Help menu are both trimmed the same way.
            ApplyDefaultMenuContent(ComponentManager.ApplicationMenu.MenuContent.Items);
            ApplyDefaultMenuContent(ComponentManager.HelpButton.Items);
        }

        /// <summary>
        /// Will restore content of the ribbon interface by clearing all current ribbon and QAT customizations,
        /// then applying xml data. Will also enforce setting the Ribbon as a 'Flow' appearance state
        /// (Inventor ribbon is intended to always be in Flow mode). This will also reset the QAT.
        /// 
        /// If a wrapper has added content to the Ribbon and QAT separately, they will need to reSet the
        /// content again after calling this. This method is NOT meant to be called while the
        /// environment is actively running since IV Content is loaded in at startup of the program
        /// as it is not drawn by the HostWindow (which is through which resetting this or SetOrientation
        /// would have to happen).
        /// </summary>
        public void RestoreRibbonInterface(bool bIncludeQAT, bool bIncludeAppMenu, bool bFireRibbonInitialized, bool bSaveRibbonSettings = false)
        {
            // Flow appearance is enforced before the ribbons are reloaded. Unless the caller asks
            // to keep the ribbon settings, the wrapper is also asked to dock the ribbon with
            // position 0. s_RibbonMessageHander must already be set, or this call throws.
            FlowRibbonControl.SetRibbonAppearance(RibbonAppearance.Flow);

            if (!bSaveRibbonSettings)
            {
                s_RibbonMessageHander.RequestDockRibbon(0);
            }

            // The order matters: customizations are cleared first, then LoadAllRibbons(null) loads
            // every ribbon with no customization document, which gives the default content.
            ClearRibbonCustomization();
            LoadAllRibbons(null);

            // The reload creates new tab objects, so the property-changed handler has to be
            // attached to each InvFlowRibbonTab again.
            foreach(var ribbon in FlowRibbonControl.Ribbons())
            {
                foreach(var tab in ((InvFlowRibbonControl)ribbon).Tabs)
                {
                    if (tab is InvFlowRibbonTab invtab)
                        invtab.AddPropertyChangedHandler();
                }
            }

            // This only marks the ribbons for reflow; the actual reflow happens later.
            FlowRibbonControl.SetNeedToReflowAllRibbons();

            if (bIncludeQAT)
            {
                QATUtil.ResetQatContents();
            }

            if (bIncludeAppMenu)
            {
                ApplyDefaultMenuContent();
            }

            InvFlowRibbonUtil.RestoreHighlightRibbon();

            // This is the same toggle-and-restore used after a ribbon switch. The ribbons were
            // just reloaded from defaults, so the saved theme is assigned again as a real change
            // and the reloaded content picks it up.
            var currentTheme = ComponentManager.CurrentTheme; // This fixed a crash, only if we have to change theme.
            ComponentManager.CurrentTheme = InvThemeManager.Instance.CurrentThemeType == InvThemeType.Light ? Autodesk.Internal.Windows.Themes.Dark : Autodesk.Internal.Windows.Themes.Light;
            ComponentManager.CurrentTheme = currentTheme;
            if(bFireRibbonInitialized)
                RibbonEvents.Instance.Fire_RibbonInitialized();
        }

        /// <summary>
        /// static internal used so ContentUtil is notified when ribbon has been initialized.
        /// </summary>
        private static void OnRibbonInitialized()
        {
            ContentUtil.RibbonTerm.OnRibbonUpdated();
        }

        public void OnAppWindowEnable(bool bEnable)
        {
            foreach (InvFlowRibbonControl ribbon in FlowRibbonControl.Ribbons().OfType<InvFlowRibbonControl>())
            {
                ribbon.OnAppWindowEnable(bEnable);
            }
        }
        #endregion

        /// <summary>
        /// Sets the color theme for Inventor.
        /// </summary>
        /// <param name="theme">0 for Dark, 1 for Light</param>
        public void SetColorTheme(int theme)
        {
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.DelayCreation);
            InvThemeType oldTheme = InvThemeManager.Instance.CurrentThemeType;
            // Values other than 0 and 1 leave the theme unchanged, but everything below still
            // reapplies the current theme.
            switch (theme)
            {
                case 0:
                    {
                        InvThemeManager.Instance.SetCurrentTheme(InvThemeType.Dark);
                        ComponentManager.CurrentTheme = Autodesk.Internal.Windows.Themes.Dark;


                        break;
                    }

                case 1:
                    {
                        InvThemeManager.Instance.SetCurrentTheme(InvThemeType.Light);
                        ComponentManager.CurrentTheme = Autodesk.Internal.Windows.Themes.Light;

                        break;
                    }
            }

            _SetupRibbonTheme();
            QATUtil.SetupTheme();
            _SetupInfoCenterToolbarTheme();
            _SetupAppMenuTheme();

            // Flow parameters are set with true before images are reloaded and with false
            // afterwards, bracketing the image reload.
            FlowRibbonControl.SetFlowParameters(FlowRibbonControl.GetRibbonAppearance(), true);

            var currentRibbon = FlowRibbonControl.CurrentRibbon();

            // Button images are reloaded only when the theme type actually changed and a current
            // ribbon exists.
            if (oldTheme != InvThemeManager.Instance.CurrentThemeType && currentRibbon!=null)
            {
                InvFlowRibbonUtil.ReLoadButtonImages();
            }

            FlowRibbonControl.SetFlowParameters(FlowRibbonControl.GetRibbonAppearance(), false);

            if (SysIconColorChanged != null)
            {
                SysIconColorChanged();
            }

            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.None);
        }

        public void SetVisible(bool bVisible)
        {
            // Hidden keeps the layout space, unlike Collapsed.
            Visibility = bVisible ? Visibility.Visible : Visibility.Hidden;
        }

        #region Synchronized Method for InvFlowRibbonComboBox
        public void SynchronizeRibbonCombo(
            string strInternalCmdName,  // The command's internal name.
            string[] strItems,          // Optionally, a new list of strings representing the strings in the combobox.
            int nSelectedItem,          // The current selected item.
            IntPtr[] Images,            // Optionally, a new list of bitmap handles for the combobox.
            int[] ImageIndexes)         // An association of the image for each item in the combobox.
        {
            Collection<RibbonItem> combos = InvFlowRibbonControl.FindAllRibbonItemsByID(strInternalCmdName, false);
            // QAT copies of the combo are added to the same collection, so ribbon and QAT combos
            // stay in sync.
            QATUtil.FindAllQATComboByID(strInternalCmdName, ref combos);
            foreach (RibbonItem item in combos)
            {
                if (item is InvFlowRibbonComboBox)
                {
                    InvFlowRibbonComboBox combo = item as InvFlowRibbonComboBox;
                    SynchronizeRibbonCombo(combo, strItems, nSelectedItem, Images, ImageIndexes);
                }
            }
        }

        /// <summary>
        /// Forces an internal InvFlowRibbonComboBox to sync with data that was previously retrieved through a command handling
        /// call (calls the command handler internal to the OEM wrapper which may or may not pass query data to thick client).
        /// 
        /// This does not require a prompt is active (unlike others).
        /// </summary>
        private void SynchronizeRibbonCombo(
            InvFlowRibbonComboBox Combo,// InvFlowRibbonComboBox which will have its content replaced if string / images are non-null
            string[] strItems,          // Optionally, a new list of strings representing the strings in the combobox.
            int nSelectedItem,          // The current selected item.
            IntPtr[] Images,            // Optionally, a new list of bitmap handles for the combobox.
            int[] ImageIndexes)         // An association of the image for each item in the combobox.
        {
            int nImagesIndex = 0;
            int nImagesCount = Images != null ? Images.Length : 0;
            BitmapSource[] imageSources = null;

            // Each handle becomes a BitmapSource in the same order, so ImageIndexes values refer
            // to positions in Images.
            if (Images != null && nImagesCount > 0)
            {
                imageSources = new BitmapSource[nImagesCount];
                foreach (IntPtr hBitmap in Images)
                {
                    imageSources[nImagesIndex++] = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                }
            }

            // The reason why internal name is being redefined is because we later clear
            // the InvFlowRibbonComboBox's items with a new set (which will also clear the previous internal name).
            string strInternalName = Combo.ItemUID;

            // Add a list of Strings as new item names for the combobox.
            if (strItems != null && strItems.Length > 0)
            {
                Combo.Items.Clear();
                nImagesIndex = 0;

                foreach (string strItemValue in strItems)
                {
                    // The new item for this combobox
                    InvFlowRibbonComboBoxItem item = new InvFlowRibbonComboBoxItem();

                    // Get the image index (dependent if we changed images or not)
                    int nIndex = ImageIndexes != null ? ImageIndexes[nImagesIndex++] : 0;

                    // Check the image index is valid
                    if (nIndex > 0 && nIndex < nImagesCount && imageSources != null)
                    {
                        // bitmap exists at this index. Apply it to our combobox item.
                        item.Image = imageSources[nIndex];
                    }

                    // Set other properties
                    item.Name = strItemValue;
                    item.UID = strInternalName;

                    // Initialize this new combobox item
                    InvFlowRibbonUtil.InitializeButton(item, false);

                    // Add it
                    Combo.Items.Add(item);
                }
            }

            // Non-prompt operations should always set the index
            Combo.SetCurSel(nSelectedItem);
        }

        /// <summary>
        /// Inserts an item into all ribbon combo items.
        /// </summary>
        /// <param name="strInternalCmdName">The combo item's internal name.</param>
        /// <param name="strItem">The item to insert into the combobox item.</param>
        /// <param name="nIndex">The index to set the item.</param>
        public void InsertRibbonComboItem(string strInternalCmdName, string strItem, int nIndex)
        {
            Collection<RibbonItem> combos = InvFlowRibbonControl.FindAllRibbonItemsByID(strInternalCmdName, false);
            QATUtil.FindAllQATComboByID(strInternalCmdName, ref combos);
            foreach (InvFlowRibbonComboBox combo in combos.OfType<InvFlowRibbonComboBox>())
            {
                string strInternalName = combo.ItemUID;
                InvFlowRibbonComboBoxItem item = new InvFlowRibbonComboBoxItem();
                item.Name = item.Text = strItem;
                item.Id = strInternalName;

                InvFlowRibbonUtil.InitializeButton(item, false);

                // Add it
                if(nIndex > combo.Items.Count)
                    nIndex = combo.Items.Count;
                combo.Items.Insert(nIndex, item);
            }
        }

        /// <summary>
        /// Removes an item from all combo items.
        /// </summary>
        /// <param name="strInternalCmdName"></param>
        /// <param name="nIndex"></param>
        public void RemoveRibbonComboItem(string strInternalCmdName, int nIndex)
        {
            Collection<RibbonItem> combos = InvFlowRibbonControl.FindAllRibbonItemsByID(strInternalCmdName, false);
            QATUtil.FindAllQATComboByID(strInternalCmdName, ref combos);
            foreach (InvFlowRibbonComboBox combo in combos.OfType<InvFlowRibbonComboBox>())
            {
                // An index at or past the end is skipped for that combo instead of throwing.
                if (nIndex < combo.Items.Count)
                {
                    combo.Items.RemoveAt(nIndex);
                }
            }
        }

        #endregion

        #region helper methods to get ribbon descriptions
        public Int32 GetAllRibbonTabCount()
        {
            if (ActiveRibbon == null)
            {
                return 0;
            }
            return ActiveRibbon.Tabs.Count;
        }

        public string[] GetAllVisibleRibbonTabNames(ref bool[] customTabs)
        {
            if (ActiveRibbon == null)
            {
                return new string[0];
            }

            RibbonTabCollection tabs = ActiveRibbon.Tabs;
            Collection<RibbonTab> visibleTabs = new Collection<RibbonTab>();
            foreach (RibbonTab tab in tabs)
            {
                if (tab.IsVisible)
                {
                    visibleTabs.Add(tab);
                }
            }

            string[] names = new string[visibleTabs.Count];
            // customTabs is replaced with an array the same length as names, and it is true for
            // API-created tabs. With no active ribbon, an empty array is returned and customTabs
            // is left untouched.
            customTabs = new bool[visibleTabs.Count];
            int index = 0;
            foreach (RibbonTab tab in visibleTabs)
            {
                names[index] = tab.Id;
                InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;
                if (invTab != null && InvControls.GetIsAPICreated(invTab))
                {
                    customTabs[index] = true; 
                }
                else
                { 
                    customTabs[index] = false;
                }
                ++index;
            }

            return names;
        }

        public void GetAllRibbons(ref string[] ribbonIds, ref string[] ribbonNames)
        {
            try
            {
                Collection<FlowRibbonControl> ribbons = FlowRibbonControl.Ribbons();

                System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

                foreach (FlowRibbonControl ribbon in ribbons)
                {
                    // String must not be empty/null to be added to the list of tabs to be returned to the thick/thin client
                    if (!string.IsNullOrEmpty(ribbon.Id) && !string.IsNullOrEmpty(ribbon.VisibleName))
                    {
                        ids.Add(ribbon.Id);
                        names.Add(ribbon.VisibleName);
                    }
                }

                ribbonIds = ids.ToArray();
                ribbonNames = names.ToArray();
            }
            catch
            {
            }
        }

        public void GetAllRibbonTabs(string ribbonId, ref string[] tabIds, ref string[] tabNames)
        {
            try
            {
                // First throws when no ribbon matches, and so does a null ribbonId. The catch
                // swallows the exception and leaves tabIds and tabNames as the caller passed them.
                FlowRibbonControl ribbon = FlowRibbonControl.Ribbons().First(x => ribbonId.Equals(x.Id, StringComparison.OrdinalIgnoreCase));

                if (ribbon != null)
                {
                    RibbonTabCollection tabCollection = ribbon.Tabs;

                    System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
                    System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                    
                    foreach (RibbonTab tab in tabCollection)
                    {
                        InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;

                        // String must not be empty/null to be added to the list of tabs to be returned to the thick/thin client
                        // Changing it from visble to available, when disabling tabs the visibilty was changed, the command map had something wrong.
                        if (invTab != null && invTab.HasAvailablePanels && !string.IsNullOrEmpty(invTab.Id) && !string.IsNullOrEmpty(invTab.Title) && invTab.IsAvailable)
                        {
                            ids.Add(tab.Id);
                            names.Add(tab.Title);
                        }
                    }

                    tabIds = ids.ToArray();
                    tabNames = names.ToArray();
                }
            }
            catch
            {
            }
        }

        public void GetAllRibbonTabPanels(string ribbonId, string tabId, ref string[] panelIds, ref string[] panelNames)
        {
            try
            {
                // Any missing ribbon, tab or panel throws from First. The catch leaves the output
                // arrays unchanged.
                FlowRibbonControl ribbon = FlowRibbonControl.Ribbons().First(x => ribbonId.Equals(x.Id, StringComparison.OrdinalIgnoreCase));

                RibbonTab tab = ribbon.Tabs.First(x => tabId.Equals(x.Id, StringComparison.OrdinalIgnoreCase));

                panelIds = tab.Panels.Select(x => x.Source.Id).ToArray();
                panelNames = tab.Panels.Select(x => x.Source.Title).ToArray();
            }
            catch
            {
            }
        }

        public void GetAllRibbonTabCommands(string ribbonId, string tabId, ref string[] cmdIds, ref string[] cmdNames)
        {
            // This method has no try block. A null ribbonId or tabId throws to the caller, while
            // an unknown id leaves the output arrays unchanged.
            FlowRibbonControl ribbon = null;

            foreach (FlowRibbonControl flowRibbon in FlowRibbonControl.Ribbons())
            {
                if (ribbonId.Equals(flowRibbon.Id, StringComparison.OrdinalIgnoreCase))
                {
                    ribbon = flowRibbon;
                    break;
                }
            }

            RibbonTab tabToCheck = null;

            if (ribbon != null)
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    if (tabId.Equals(tab.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        tabToCheck = tab;
                        break;
                    }
                }
            }

            if (tabToCheck != null)
            {
                System.Collections.Generic.List<string> cmdIdList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> cmdTextList = new System.Collections.Generic.List<string>();

                foreach (RibbonPanel panel in tabToCheck.Panels)
                {
                    // A panel whose Source has no items falls back to the flow source's
                    // OriginalItems, so commands are still reported for a panel that currently
                    // shows nothing.
                    if (panel.Source.Items.Count == 0)
                    {
                        FlowRibbonPanelSource panelSource = panel.Source as FlowRibbonPanelSource;

                        if (panelSource != null && panelSource.OriginalItems.Count > 0)
                        {
                            AddCommandItems(ref cmdIdList, ref cmdTextList, panelSource.OriginalItems);
                        }
                    }
                    else
                    {
                        AddCommandItems(ref cmdIdList, ref cmdTextList, panel.Source.Items);
                    }
                }

                cmdIds = cmdIdList.ToArray();
                cmdNames = cmdTextList.ToArray();
            }
        }

        public void GetAllRibbonPanelCommands(string ribbonId, string tabId, string panelId, ref string[] cmdIds, ref string[] cmdNames)
        {
            try
            {
                RibbonPanel panelToCheck = FlowRibbonControl.Ribbons().First(x => ribbonId.Equals(x.Id, StringComparison.OrdinalIgnoreCase)).Tabs.First(x => tabId.Equals(x.Id, StringComparison.OrdinalIgnoreCase)).Panels.First(x => panelId.Equals(x.Source.Id, StringComparison.OrdinalIgnoreCase));

                System.Collections.Generic.List<string> cmdIdList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> cmdTextList = new System.Collections.Generic.List<string>();

                if (panelToCheck.Source.Items.Count == 0)
                {
                    FlowRibbonPanelSource panelSource = panelToCheck.Source as FlowRibbonPanelSource;

                    if (panelSource != null && panelSource.OriginalItems.Count > 0)
                    {
                        AddCommandItems(ref cmdIdList, ref cmdTextList, panelSource.OriginalItems);
                    }
                }
                else
                {
                    AddCommandItems(ref cmdIdList, ref cmdTextList, panelToCheck.Source.Items);
                }

                cmdIds = cmdIdList.ToArray();
                cmdNames = cmdTextList.ToArray();
            }
            catch
            {
            }
        }

        private void AddCommandItems(ref System.Collections.Generic.List<string> strCommandIdList, 
                                     ref System.Collections.Generic.List<string> strCommandTextList, 
                                     RibbonItemCollection items)
        {            
            foreach(var res in items)
            {
                // Containers are walked recursively and only leaf items are listed. Carriage
                // returns become spaces, so "Create\rSketch" is reported as "Create Sketch".
                var childItems = InvChildItems.GetChildItems(res);

                if (childItems != null)
                {
                    AddCommandItems(ref strCommandIdList, ref strCommandTextList, childItems);
                }
                else if (!string.IsNullOrEmpty(res.Id) && !string.IsNullOrEmpty(res.Text) && InvControls.GetItemAvailable(res))
                {
                    strCommandIdList.Add(res.Id);
                    strCommandTextList.Add(res.Text.Replace('\r', ' '));
                }
            }
        }

        public void GetAllAppMenuCommands(ref string[] cmdIds, ref string[] cmdNames)
        {
            System.Collections.Generic.List<string> cmdIdList = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> cmdTextList = new System.Collections.Generic.List<string>();

            foreach (RibbonItem item in ComponentManager.ApplicationMenu.MenuContent.Items)
            {
                RibbonMenuItem menuItem = item as RibbonMenuItem;

                // Only one submenu level is listed. A menu item's children are reported instead of
                // the item itself, and deeper levels are not visited.
                if (menuItem != null && menuItem.HasItems)
                {
                    foreach (RibbonItem subItem in menuItem.Items)
                    {
                        if (!string.IsNullOrEmpty(subItem.Id) && !string.IsNullOrEmpty(subItem.Text))
                        {
                            cmdIdList.Add(subItem.Id);
                            cmdTextList.Add(subItem.Text);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(item.Id) && !string.IsNullOrEmpty(item.Text))
                {
                    cmdIdList.Add(item.Id);
                    cmdTextList.Add(item.Text);
                }              
            }

            cmdIds = cmdIdList.ToArray();
            cmdNames = cmdTextList.ToArray();
        }

        public string GetActiveTab()
        {
            // Check if tab is available for the active view
            if (ActiveRibbon == null)
            {
                return string.Empty;
            }

            if (ActiveRibbon.ActiveTab == null)
            {
                return string.Empty;
            }

            return ActiveRibbon.ActiveTab.Id;
        }

        public string GetRibbonTabVisibleName(string strTabId)
        {
            foreach (RibbonTab tab in ActiveRibbon.Tabs)
            {
                if (tab.Id.Equals(strTabId, StringComparison.OrdinalIgnoreCase))
                {
                    return tab.Title;
                }
            }
            return string.Empty;
        }

        public string GetRibbonItemTextInCurrentRibbonControl(string strInternalName)
        {
            string strTab = "";
            string strPanel = "";
            var item = ((InvFlowRibbonControl)FlowRibbonControl.CurrentRibbon()).
                FindRibbonItemById(strInternalName, ref strTab, ref strPanel);
            // Null means the id is not in the current ribbon. The method requires the current
            // ribbon to be an InvFlowRibbonControl.
            if (null == item)
                return null;
            return item.Text;
        }
        #endregion

        #region Ribbon Customization Methods
        /// <summary>
        ///  Method to clear all ribbon customization modifications
        /// </summary>
        public void ClearRibbonCustomization()
        {
            try
            {
                InvRibbonPersistMgr.x.ClearRibbonCustomization();
            }
            catch (Exception exc)
            {
                AssertUtil.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Method to load saved customization to ribbon.
        /// </summary>
        /// <param name="customizeXml">the ribbon customize xml.
        /// Note that the control ids must match the ones specified in the customizeXml </param>
        public void InitializeRibbonCustomization(XmlDocument customizeXml)
        {
            try
            {
                // Customization is applied to every ribbon in the dictionary. Errors are only
                // written out, and the ribbons keep their content.
                InvRibbonPersistMgr.x.InitializeRibbonCustomization(customizeXml, RibbonDictionary.Values.ToArray());
            }
            catch (Exception exc)
            {
                AssertUtil.WriteLine(exc.Message);
            }
        }
        #endregion

        #region Customize dialog Methods
        /// <summary>
        /// Pass down the size we are going use so we can scale content to DPI 96x96
        /// (RibbonCustomizeDlg.XAML expects that we do not have the control templates applied at
        /// 120x120, but in fact it expects us to bring down the Z component of the scalemask to 0.8)
        /// </summary>
        public void CreateCustomizationPage(IntPtr hWndParent, Size sizeDPI)
        {
            // Launch Ribbon Customize dialog
            RibbonCustomizeDlg.CreateCustomizationPage(hWndParent, sizeDPI, m_contextMenuHandler != null ? m_contextMenuHandler.RMBTab : null);
        }

        public void DestroyCustomizationPage(IntPtr hWndParent) 
        {
            // Kill Ribbon Customize Dialog
            RibbonCustomizeDlg.DestroyCustomizationPage(hWndParent);

            // The tab the dialog was opened for is cleared once the dialog closes.
            if (m_contextMenuHandler != null)
            {
                m_contextMenuHandler.RMBTab = null;
            }
        }

        public void CustomizationApply(IntPtr hWndParent) 
        { 
            // Apply changes
            RibbonCustomizeDlg.CustomizationApply(hWndParent);
        }

        public void CustomizationCancel(IntPtr hWndParent) 
        {
            // Cancel changes
            RibbonCustomizeDlg.CustomizationCancel(hWndParent);
        }

        public void CustomizationResize(Size sizeDPI) 
        {
            // Resize Ribbon Customize dialog
            RibbonCustomizeDlg.CustomizationResize(sizeDPI);
        }

        public void CustomizationUpdate()
        {
            RibbonCustomizeDlg.CustomizationUpdate();
        }

        public bool CustomizationImport(IntPtr hWndParent, string xmlString) 
        {
            // Load from selected customize.xml filepath
            if (!RibbonCustomizeDlg.CustomizationImport(hWndParent, xmlString))
            {
                return false;
            }

            return true;
        }

        public static bool CustomizationMigrate(string xmlString)
        {
            return RibbonCustomizeDlg.CustomizationMigrate(xmlString);
        }

        public string CustomizationExport(IntPtr hWndParent) 
        {
            // Save to selected customize.xml filepath
            return RibbonCustomizeDlg.CustomizationExport(hWndParent);
        }

        #endregion

        #region QAT/Ribbon Util
        public IntPtr GetItemImageOnCmdName(string internalName, bool bLarge, bool bForceUseLightIcon)
        {
            BitmapSource img = InvFlowRibbonUtil.Image(internalName, bLarge, bForceUseLightIcon);

            // IntPtr.Zero means no image exists for the command.
            return img != null
                ? Autodesk.Inventor.Util.InvUtil.GetHIconFromBitmapSource(img)
                : IntPtr.Zero;
        }

        public InvFlowRibbonControl ActiveRibbon
        {
            get { return m_activeRibbon; }
        }

        #endregion

        private void SetupFileNewCommandsInCustomPanel()
        {
            RibbonItemCollection ribbonItemCollection = AppFileBrowser.FileNewItems;

            foreach (FlowRibbonControl frc in FlowRibbonControl.Ribbons())
            {
                foreach (InvFlowRibbonTab tab in frc.Tabs.OfType<InvFlowRibbonTab>())
                {
                    InvFlowRibbonCustomPanel panel = tab.GetCustomizedUserPanel();
                    // Only tabs with a customized user panel whose source is a flow panel source
                    // receive the New items.
                    if (panel != null)
                    {
                        FlowRibbonPanelSource s = panel.Source as FlowRibbonPanelSource;
                        if (s != null)
                        {
                            s.SetupCommands(ribbonItemCollection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current ribbon UI settings to a string so we can call it again later and set the state.
        /// </summary>
        /// <param name="shuttingDown"></param>
        /// <returns></returns>
        public string SaveRibbonUISettings(bool shuttingDown)
        {
            try
            {
                // The current QAT state is saved first so that the per-ribbon QAT sources written
                // below are up to date.
                QATUtil.SaveCurrentQATStates();

                String version = "";
                RibbonMessageHandler.GetInventorVersion(ref version);
                InvRibbonPersistMgr.x.CreateXmlDocument(version);

                // If nobody is active return an empty string.
                if (ActiveRibbon == null)
                {
                    return "";
                }

                // RestoreEnvironmentVisibility collapses visible ribbons, so the active ribbon's
                // visibility is captured here and reapplied after the reload.
                Visibility visibility = ActiveRibbon.Visibility;

                // Loop through all ribbons and store their configuration
                foreach (String key in RibbonDictionary.Keys)
                {
                    InvFlowRibbonControl ribbon = RibbonDictionary[key];
                    if (ribbon != null)
                    {
                        RestoreEnvironmentVisibility(ribbon);
                        var qatSource = QATUtil.GetQatSource(ribbon.Id);
                        InvRibbonPersistMgr.x.SaveQATState(qatSource, ribbon.Id, QATUtil.QATPersistentSource);

                        InvRibbonPersistMgr.x.SaveRibbonCustomization(ribbon, qatSource);
                    }
                }

                // The document is serialized before it is destroyed. This same string is then used
                // to reload the ribbons when not shutting down.
                string customization = InvRibbonPersistMgr.x.SaveXMLDocumentToXmlString();
                InvRibbonPersistMgr.x.DestroyXmlDocument();

                // If we're not shutting down, reload the ribbons so feedback dialog can save
                // ribbon customizations
                if (!shuttingDown)
                {
                    // The ribbons are rebuilt from the customization just saved. The highlight and
                    // the ribbon-updated notification are reapplied because the reload replaces
                    // the ribbon content.
                    LoadAllRibbons(customization);
                    ActiveRibbon.Visibility = visibility;

                    ContentUtil.RibbonTerm.OnRibbonUpdated();
                    InvFlowRibbonUtil.RestoreHighlightRibbon();
                }

                return customization;
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Restores all panel and tab visibility after a given ribbon item has been used.
        /// </summary>
        /// <param name="ribbon"></param>
        private void RestoreEnvironmentVisibility(InvFlowRibbonControl ribbon)
        {
            // A ribbon that has never been shown has nothing to restore. Skipping it also avoids
            // collapsing a ribbon that has not been laid out yet.
            if (ribbon.FirstTimeFlag)
                return;
            if (ribbon.Visibility == Visibility.Visible)
            {
                // Collapsing here is why SaveRibbonUISettings records the active ribbon's
                // visibility before the loop and sets it back after reloading.
                ribbon.Visibility = Visibility.Collapsed;
            }

            foreach (RibbonTab tab in ribbon.Tabs)
            {
                InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;
                // Contextual tabs are always saved hidden. Tabs and panels marked forced off are
                // saved as visible, so the persisted state reflects what an API call asked for
                // rather than what the panel availability currently allows.
                if (tab.IsContextualTab)
                {
                    // restored after IVBINUSER-1827 is resolved, and the issue was related to context tabs only
                    tab.IsVisible = false;
                }// if this is a tab that *would* be visible by an API call, but is not
                 // because its panels are currently not visible, a subsequent call
                 // to ribbon.ReflowTabs that sets the tabs' visibility would not
                 // be called from UpdateButtonStates, so we have to ensure this here.
                 // This is WEIRD but it works...
                else if (invTab != null && InvControls.GetForcedOff(invTab))
                {
                    tab.IsVisible = true;
                }

                foreach (RibbonPanel panel in tab.Panels)
                {
                    InvFlowRibbonPanel invPanel = panel as InvFlowRibbonPanel;

                    if (invPanel != null && InvControls.GetForcedOff(invPanel))
                    {
                        panel.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Will create static/custom tabs for any features that are registered as a GlobalTab.
        /// This method must only be called after all ribbon creation and customization is complete.
        /// </summary>
        private void InitializeGlobalTabs()
        {
            // The debug tab exists only when this debug type is enabled.
            if (RibbonMessageHandler.IsDebugTypeEnabled(2))
            {
                GlobalTabManager.AddTab("id_InventorDebugTab", true, true, false);
            }
        }

        /// <summary>
        /// Replaces the InfoCenter search text control with our specialized one.
        /// </summary>
        public static void SpecializeInfoCenterSearchTextControl()
        {
            AlternativeTextSearch.Replace();
            // The search box is only available after Replace has run; before that it is null.
            s_SearchTextBox = AlternativeTextSearch.SearchTextBox;
        }

        internal void ResetRibbon()
        {
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.DelayCreation);
            // Delayed bitmap creation covers the full restore, including the QAT, the application
            // menu and the RibbonInitialized event.
            RestoreRibbonInterface(true, true, true);
            InvFlowRibbonUtil.SetBitmapCreateOptions(BitmapCreateOptions.None);
            // Make sure the debug tab is hidden
            GlobalTabItem tab = GlobalTabManager.FindTab("id_InventorDebugTab");

            // The debug tab is hidden after a reset even when debug mode added it.
            if (tab != null)
            {
                tab.IsVisible = false;
            }

            // AutoHideMode is reset on every ribbon, not only the active one.
            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                ribbon.AutoHideMode = RibbonAutoHideMode.None;
            }
        }

        internal void ResetRibbonLayout()
        {
            FlowRibbonControl.SetRibbonAppearance(RibbonAppearance.Flow);
            s_RibbonMessageHander.RequestDockRibbon(0);

            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                ribbon.AutoHideMode = RibbonAutoHideMode.None;
            }

            // The QAT location is only written when it differs, so no change is raised when it is
            // already undocked.
            if (ComponentManager.QuickAccessToolBarLocation != QuickAccessToolBarLocation.Undocked)
            {
                ComponentManager.QuickAccessToolBarLocation = QuickAccessToolBarLocation.Undocked;
            }

            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                
                // The floating panels are copied into an array first, so clearing IsFloating does
                // not change the collection being looped over.
                RibbonPanel[] rbnPanels = new RibbonPanel[ribbon.FloatingPanels.Count];
                ribbon.FloatingPanels.CopyTo(rbnPanels, 0); 

                foreach (RibbonPanel panel in rbnPanels)
                {
                    panel.IsFloating = false;
                }
            }
        }

        internal class RibbonMenuHandler : IContextMenuHandler
        {
            #region Private Member Variables
            // We need to control the updating of these so we can attach/detach them properly
            private static MenuItem sDockingPositionsMenuItem = null;
            private static MenuItem sUndockingRibbonMenuItem = null;
            private static MenuItem sCustomizeMenuItem = null;
            private static MenuItem sStopUpdatingRibbonUI = null;
            private static MenuItem sStopTabVisibleChanges = null;
            private static MenuItem sBlockRibbonSwitching = null;
            private static MenuItem ribbonAppearanceMenuItem = null;
            private static MenuItem sResetRibbon = null;
            private static MenuItem sContextualTabs = null;
            private static MenuItem sUseColorIcons = null;
            private static MenuItem sReloadIBLEnv = null;
            private static MenuItem sShowDebugTabMenuItem = null;
            private static MenuItem sShowDebugToolTips = null;

            private static string sCommonPageTag = "CommonPage";
            private static string sInventorRibbonUITestingOptionsTag = "InventorRibbonUITestingOptions";
            private static ContextMenu mLastContextMenu = null;
            private static RibbonTab sTargetTab = null;
            private static CommonPage s_commonPageHost = null;
            private static IRibbonMessages RibbonMessageHandler
            {
                get { return CommonPage.RibbonMessageHandler; }
            }

            private static CommonPage CommonPageHost
            {
                get { return s_commonPageHost; }
            }

            #endregion

            static RibbonMenuHandler()
            {
                // Hook up our Docking/Undocking MenuItems
                sDockingPositionsMenuItem = (MenuItem)Module.MenuResources["DockingPositionsMenuItem"];
                sDockingPositionsMenuItem.Click += new RoutedEventHandler(DockingPositionsMenuItem_Click);
                sUndockingRibbonMenuItem = (MenuItem)Module.MenuResources["UndockRibbonMenuItem"];
                sUndockingRibbonMenuItem.Click += new RoutedEventHandler(DockingPositionsMenuItem_Click);
                sCustomizeMenuItem = (MenuItem)Module.MenuResources["CustomizeUserCommands"];
                sCustomizeMenuItem.Click += new RoutedEventHandler(RibbonMenu_CustomizeUserCommands_Click);

                // Context menus for update & reflow
                sContextualTabs = (MenuItem)Module.MenuResources["ContextualTabs"];
                sStopUpdatingRibbonUI = (MenuItem)Module.MenuResources["StopUpdatingRibbonUI"];
                sStopUpdatingRibbonUI.Click += new RoutedEventHandler(RibbonMenu_StopUpdatingRibbonUI_Click);
                sStopTabVisibleChanges = (MenuItem)Module.MenuResources["StopTabVisibleChanges"];
                sStopTabVisibleChanges.Click += new RoutedEventHandler(RibbonMenu_StopTabVisibleChanges_Click);
                sBlockRibbonSwitching = (MenuItem)Module.MenuResources["BlockRibbonSwitching"];
                sBlockRibbonSwitching.Click += new RoutedEventHandler(RibbonMenu_BlockRibbonSwitching_Click);

                sResetRibbon = (MenuItem)Module.MenuResources["ResetRibbon"];
                sResetRibbon.Click += new RoutedEventHandler(sResetRibbon_Click);

                // Display our menu item to toggle colored icons feature?
                sUseColorIcons = (MenuItem)Module.MenuResources["UseColorIcons"];
                sUseColorIcons.Click += new RoutedEventHandler(RibbonMenu_UseColorIcons_Click);

                // Display our menu item to reload our IBL environments.
                sReloadIBLEnv = (MenuItem)Module.MenuResources["ReloadIBLEnvironments"];
                sReloadIBLEnv.Click += new RoutedEventHandler(RibbonMenu_ReloadIBLEnv_Click);

                // Menu item to toggle the debug tooltips
                sShowDebugToolTips = (MenuItem)Module.MenuResources["DebugToolTips"];
                sShowDebugToolTips.Click += new RoutedEventHandler(RibbonMenu_DebugToolTips_Click);
            }

            public RibbonMenuHandler(CommonPage ribbon)
            {
                s_commonPageHost = ribbon;
                ribbonAppearanceMenuItem = FlowRibbonControl.GetRibbonAppearanceMenuItem();
                 // Add a separator into the Ribbon Context menu, and add in the "Reset Ribbon" menu item
                 // at the end so OEM can optionally have their own Ribbon Context Menu.
                if (ribbonAppearanceMenuItem.Items.IndexOf(sResetRibbon) < 0)
                {
                    ribbonAppearanceMenuItem.Items.Add(new Separator());
                    ribbonAppearanceMenuItem.Items.Add(sResetRibbon);
                }
            }

            public RibbonTab RMBTab
            {
                // The setter ignores the assigned value. Any assignment clears the target tab, and
                // a tab is only set by opening the context menu on a panel or tab header.
                get { return sTargetTab; } set { sTargetTab = null; }
            }

            public void RibbonControl_ContextMenuOpened(object sender, RibbonContextMenuEventArgs e)
            {
                if (e.Target == RibbonContextMenuTarget.RibbonPanel || e.Target == RibbonContextMenuTarget.RibbonTabHeader)
                {
                    sTargetTab = e.Tab;
                }
                else
                {
                    sTargetTab = null;
                }

                // Detach menu items in case they had items
                DetachMenuItems();

                // Remove our separators from the Context Menu, and attach a separator to the last Flow ribbon control item.
                FlowRibbonControl.RemoveSeparators(e.ContextMenu.Items, sCommonPageTag);

                // Store the last ContextMenu in case the Xml is hit, we can clean up.
                mLastContextMenu = e.ContextMenu;

                // The Tabs entry is removed when the ribbon does not allow the tab context menu.
                if (!InvFlowRibbonControl.ShowTabContextMenu())
                {
                    int idx = FlowRibbonControl.FindMenuItemUsingCommandParameter(e.ContextMenu.Items, "ID_Tabs");
                    if (idx >= 0)
                        e.ContextMenu.Items.RemoveAt(idx);
                }
                FlowRibbonControl.RemoveDupSeparators(e.ContextMenu.Items);

                // Insert a separator into our context menu if its been clicked inside of a panel.
                if (e.Target == RibbonContextMenuTarget.RibbonPanel && !(e.Item is RibbonSeparator))
                {
                    // The separator goes before Tabs or Panels, whichever entry this ribbon shows.
                    int index = FlowRibbonControl.FindMenuItemUsingCommandParameter(e.ContextMenu.Items, InvFlowRibbonControl.ShowTabContextMenu() ? "ID_Tabs" : "ID_Panels");

                    if (index >= 0)
                    {
                        // Insert a Separator 
                        FlowRibbonControl.AddSeparator(e.ContextMenu.Items, index, false, sCommonPageTag);
                    }
                }

                // Find a place in our context menu to insert our menu items to
                int cmdIdx = FlowRibbonControl.FindMenuItemUsingCommandParameter(e.ContextMenu.Items, "ID_ShowPanelTitles");
                // ID_ShowPanelTitles is the anchor for our items. When it is missing, our items
                // are appended at the end. When a separator sits right before it, that separator
                // is removed; this shifts the anchor down by one, so cmdIdx already points just
                // after it. For example, [A, Sep, ShowPanelTitles] with cmdIdx 2 becomes [A,
                // ShowPanelTitles], and insertion at 2 follows the anchor. Otherwise cmdIdx is
                // advanced to insert after the anchor.
                if (cmdIdx < 0)
                {
                    cmdIdx = e.ContextMenu.Items.Count;
                }
                else if (cmdIdx > 0 && e.ContextMenu.Items[cmdIdx - 1] is Separator)
                {
                    // we are always inserting seperators, so check previous item
                    e.ContextMenu.Items.RemoveAt(cmdIdx - 1);
                }
                else
                {
                    cmdIdx++;
                }

                // The debug tab item is created on first use and then reused, with its check state
                // refreshed on each open.
                if (ContentUtil.RibbonMessageHandler.IsDebugTypeEnabled(2))
                {
                    if (sShowDebugTabMenuItem == null)
                    {
                        sShowDebugTabMenuItem = (MenuItem)Module.MenuResources["ShowDebugTabMenuItem"];
                        sShowDebugTabMenuItem.Click += RibbonMenu_ShowDebugTabMenuItem_Click;
                    }

                    sShowDebugTabMenuItem.IsChecked = GlobalTabManager.IsTabVisible("id_InventorDebugTab");
                    e.ContextMenu.Items.Insert(cmdIdx++, sShowDebugTabMenuItem);
                }


                cmdIdx = FlowRibbonControl.AddSeparator(e.ContextMenu.Items, cmdIdx, true, sCommonPageTag);
                e.ContextMenu.Items.Insert(cmdIdx++, sCustomizeMenuItem);
                

                // Order is:
                // Customize...
                // Undock Ribbon?
                // Dock Top
                // Dock Left
                // Dock Right
                // Dock Bottom

                cmdIdx = FlowRibbonControl.AddSeparator(e.ContextMenu.Items, cmdIdx, true, sCommonPageTag);
                e.ContextMenu.Items.Insert(cmdIdx++, sUndockingRibbonMenuItem);
                // Undock is disabled while the ribbon is already floating. This requires an active
                // ribbon.
                sUndockingRibbonMenuItem.IsEnabled = (CommonPageHost.ActiveRibbon.Dock != RibbonDock.Floating);
                e.ContextMenu.Items.Insert(cmdIdx++, sDockingPositionsMenuItem);
                UpdateDockMenuItemCheckState(sDockingPositionsMenuItem);

                // if debug mode is enabled, we have access to 'Refresh IBL Environments'
                if (Environment.GetEnvironmentVariable("ReloadIBLEnvironments") == "1")
                {
                    // show Refresh IBL Environments
                    if (e.ContextMenu.Items.IndexOf(sReloadIBLEnv) < 0)
                    {
                        e.ContextMenu.Items.Add(sReloadIBLEnv);
                    }
                }

                if (Environment.GetEnvironmentVariable("InventorRibbonShowUseColorIcons") == "1")
                {
                    // show Use Color Icons
                    if (e.ContextMenu.Items.IndexOf(sUseColorIcons) < 0)
                    {
                        e.ContextMenu.Items.Add(sUseColorIcons);
                    }
                    sUseColorIcons.IsChecked = InvFlowRibbonControl.UseColorIcons();
                }

                // The submenu is only filled when it is not already in the menu. It lists
                // non-merged contextual tabs first, then a separator, then merged ones. Each
                // entry's Tag carries the tab Id that the click handler matches against.
                if (Environment.GetEnvironmentVariable("InventorRibbonShowContextualTabs") == "1" && e.ContextMenu.Items.IndexOf(sContextualTabs) < 0)
                {
                    InvFlowRibbonControl activeRibbon = CommonPageHost.ActiveRibbon;
                    foreach(RibbonTab tab in activeRibbon.Tabs)
                    {
                        if (tab is InvFlowRibbonTab)
                        {
                            InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;
                            if (invTab.IsContextualTab && !invTab.IsMergedContextualTab)
                            {
                                MenuItem menuItem = new MenuItem();
                                menuItem.Header = invTab.Title + " (" + invTab.Id + ")";
                                menuItem.Tag = invTab.Id;
                                menuItem.IsChecked = invTab.IsVisible;
                                menuItem.Click += RibbonMenu_ContextualTabs_Click;
                                sContextualTabs.Items.Add(menuItem);
                            }
                        }
                    }
                    sContextualTabs.Items.Add(new Separator());
                    foreach (RibbonTab tab in activeRibbon.Tabs)
                    {
                        if (tab is InvFlowRibbonTab)
                        {
                            InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;
                            if (invTab.IsContextualTab && invTab.IsMergedContextualTab)
                            {
                                MenuItem menuItem = new MenuItem();
                                menuItem.Header = invTab.Title + " (" + invTab.Id + ")";
                                menuItem.Tag = invTab.Id;
                                menuItem.IsChecked = invTab.IsVisible;
                                menuItem.Click += RibbonMenu_ContextualTabs_Click;
                                sContextualTabs.Items.Add(menuItem);
                            }
                        }
                    }

                    e.ContextMenu.Items.Add(sContextualTabs);
                }

                if (Environment.GetEnvironmentVariable("InventorRibbonShowDebugToolTips") == "1")
                {
                    if (e.ContextMenu.Items.IndexOf(sShowDebugToolTips) < 0)
                    {
                        e.ContextMenu.Items.Add(sShowDebugToolTips);
                        sShowDebugToolTips.IsChecked = InvFlowRibbonControl.DebugToolTips;
                    }
                }

                // If debugging context menu options are enabled, add items.
                if (InvFlowRibbonControl.ShowUITestingOptions)
                {
                    // if we dont already have context menu options, add the seperator + menu item to stop ribbon ui from updating
                    if (e.ContextMenu.Items.IndexOf(sStopUpdatingRibbonUI) < 0)
                    {
                        // The separator is tagged with a testing-options tag, distinct from the
                        // common page tag. RemoveSeparators with the common page tag therefore
                        // leaves it alone.
                        FlowRibbonControl.AddSeparator(e.ContextMenu.Items, 100, true, sInventorRibbonUITestingOptionsTag);
                        e.ContextMenu.Items.Add(sStopUpdatingRibbonUI);
                    }

                    sStopUpdatingRibbonUI.IsChecked = CommonPage.StopUpdatingRibbonUI;

                    if (e.ContextMenu.Items.IndexOf(sStopTabVisibleChanges) < 0)
                        e.ContextMenu.Items.Add(sStopTabVisibleChanges);
                    sStopTabVisibleChanges.IsChecked = CommonPage.StopTabVisibilityChange;

                    if (e.ContextMenu.Items.IndexOf(sBlockRibbonSwitching) < 0)
                        e.ContextMenu.Items.Add(sBlockRibbonSwitching);
                    sBlockRibbonSwitching.IsChecked = CommonPage.BlockRibbonSwitching;
                }
            }

            /// <summary>
            /// This removes one parent (context menu) from the list of 
            /// child of an item since we can only have one parent per element.
            /// Note that if the context menu is not found attempting
            /// to add this child to another menu item will silently fail.
            /// 
            /// The reason we do this is because evidently the 'RibbonContextMenu'
            /// for the Ribbon itself is static within FlowRibbonControl
            ///
            /// We need to do this naughty here because 'MenuItems' are noted as UIElements themselves, and cannot
            /// share the same parents.
            /// </summary>
            /// <param name="item"></param>
            private void RemoveOldParent(Control item)
            {
                ContextMenu oldParent = item.Parent as ContextMenu;
                if (oldParent != null)
                {
                    oldParent.Items.Remove(item);
                }
            }

            public void RibbonControl_ContextMenuClosed(object sender, RibbonContextMenuEventArgs e)
            {
                sTargetTab = null;
            }

            /// <summary>
            /// Items are first detached from whatever ContextMenu currently parents them, and then
            /// also removed from the last menu we populated. This covers both the case where the
            /// parent changed and the case where it did not. The contextual tab submenu is rebuilt
            /// on every open, so it is emptied here; otherwise its entries would pile up.
            /// </summary>
            private void DetachMenuItems()
            {
                if (mLastContextMenu != null && mLastContextMenu.Items != null)
                {
                    if (sShowDebugTabMenuItem != null)
                    {
                        RemoveOldParent(sShowDebugTabMenuItem);
                    }
                    
                    RemoveOldParent(sCustomizeMenuItem);
                    RemoveOldParent(sUndockingRibbonMenuItem);
                    RemoveOldParent(sDockingPositionsMenuItem);
                    RemoveOldParent(sShowDebugToolTips);
                    RemoveOldParent(sStopUpdatingRibbonUI);
                    RemoveOldParent(sStopTabVisibleChanges);
                    RemoveOldParent(sBlockRibbonSwitching);
                    RemoveOldParent(sResetRibbon);
                    RemoveOldParent(sContextualTabs);
                    RemoveOldParent(sUseColorIcons);
                    RemoveOldParent(sReloadIBLEnv);

                    if (sShowDebugTabMenuItem != null)
                    {
                        mLastContextMenu.Items.Remove(sShowDebugTabMenuItem);
                    }

                    mLastContextMenu.Items.Remove(sCustomizeMenuItem);
                    mLastContextMenu.Items.Remove(sUndockingRibbonMenuItem);
                    mLastContextMenu.Items.Remove(sDockingPositionsMenuItem);
                    mLastContextMenu.Items.Remove(sShowDebugToolTips);
                    mLastContextMenu.Items.Remove(sStopUpdatingRibbonUI);
                    mLastContextMenu.Items.Remove(sStopTabVisibleChanges);
                    mLastContextMenu.Items.Remove(sBlockRibbonSwitching);
                    mLastContextMenu.Items.Remove(sResetRibbon);
                    mLastContextMenu.Items.Remove(sContextualTabs);
                    mLastContextMenu.Items.Remove(sUseColorIcons);
                    mLastContextMenu.Items.Remove(sReloadIBLEnv);

                    sContextualTabs.Items.Clear();
                }
            }

            private static void sResetRibbon_Click(object sender, RoutedEventArgs e)
            {
                // Give a user warning before actually performing any reset actions.
                string message = (string)Module.MenuResources["ResetRibbonWarning"];
                // The reset runs only after the user answers Yes.
                if (MessageBox.Show(message, InvUtil.GetProductNameWithEdition() + " " + InvUtil.GetProductReleaseYear(),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    CommonPageHost.ResetRibbon();
                }
            }

            private static void DockingPositionsMenuItem_Click(object sender, RoutedEventArgs e)
            {
                // An unrecognized or missing tag leaves nPos at 0, which is passed on as the
                // enum's zero value.
                MenuItem menuItem = e.Source as MenuItem;
                int nPos = 0;
                switch ((menuItem.Tag as String))
                {
                    case "DockTop":
                        {
                            nPos = (int)RibbonDockPosition.Top;
                            break;
                        }
                    case "DockLeft":
                        {
                            nPos = (int)RibbonDockPosition.Left;
                            break;
                        }
                    case "DockRight":
                        {
                            nPos = (int)RibbonDockPosition.Right;
                            break;
                        }
                    case "DockBottom":
                        {
                            nPos = (int)RibbonDockPosition.Bottom;
                            break;
                        }
                    case "UndockRibbon":
                        {
                            nPos = (int)RibbonDockPosition.Undocked;
                            break;
                        }
                }
                RequestDockRibbon((RibbonDockPosition)nPos);
            }

            private static void RibbonMenu_CustomizeUserCommands_Click(object sender, RoutedEventArgs e)
            {
                // Internal command that will launch the 'Customize Ribbon' Dialog
                ContentUtil.RibbonTerm.ExecuteCommand("AppCustomizeUserCommandsCmd");
            }

            private void RibbonMenu_ContextualTabs_Click(object sender, RoutedEventArgs e)
            {
                if (sender is MenuItem)
                {
                    MenuItem con_menu_item = sender as MenuItem;
                    foreach (RibbonTab tab in CommonPageHost.ActiveRibbon.Tabs)
                    {
                        if (tab is InvFlowRibbonTab)
                        {
                            InvFlowRibbonTab invTab = tab as InvFlowRibbonTab;

                            if (invTab.Id != null && invTab.Id.Equals(con_menu_item.Tag))
                            {
                                // A checked entry hides its tab. An unchecked entry shows it, and
                                // non-merged contextual tabs also become the active tab.
                                if (con_menu_item.IsChecked)
                                {
                                    invTab.IsVisible = false;
                                }
                                else
                                {
                                    CommonPageHost.ActiveRibbon.ShowContextualTab(invTab, invTab.IsMergedContextualTab, false);
                                    if (!invTab.IsMergedContextualTab)
                                    {
                                        CommonPageHost.ActiveRibbon.ActiveTab = invTab;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            private static void RibbonMenu_StopUpdatingRibbonUI_Click(object sender, RoutedEventArgs e)
            {
                CommonPage.StopUpdatingRibbonUI = !CommonPage.StopUpdatingRibbonUI;
            }

            private static void RibbonMenu_StopTabVisibleChanges_Click(object sender, RoutedEventArgs e)
            {
                CommonPage.StopTabVisibilityChange = !CommonPage.StopTabVisibilityChange;
            }

            private static void RibbonMenu_BlockRibbonSwitching_Click(object sender, RoutedEventArgs e)
            {
                CommonPage.BlockRibbonSwitching = !CommonPage.BlockRibbonSwitching;
            }

            private static void RibbonMenu_DebugToolTips_Click(object sender, RoutedEventArgs e)
            {

                // IsChecked is read after WPF has toggled it, so the new state is passed on.
                bool bChecked = ((MenuItem)sender).IsChecked;
                InvFlowRibbonControl.DebugToolTips = bChecked;
                RibbonMessageHandler.SetDebugToolTips(bChecked);
            }

            private static void RibbonMenu_UseColorIcons_Click(object sender, RoutedEventArgs e)
            {
                MenuItem menu_item = sender as MenuItem;
                if (menu_item is not null)
                    CommonPage.SetUseColorIcons(menu_item.IsChecked);
            }

            private static void RibbonMenu_ReloadIBLEnv_Click(object sender, RoutedEventArgs e)
            {
                RibbonMessageHandler.ReloadIBLEnvironments();
            }

            private static void RibbonMenu_ShowDebugTabMenuItem_Click(object sender, RoutedEventArgs e)
            {
                GlobalTabItem tab = GlobalTabManager.FindTab("id_InventorDebugTab");

                if (tab != null)
                {
                    tab.IsVisible = !tab.IsVisible;
                }
            }

            /// <summary>
            /// Request the wrapper dock the ribbon.
            /// </summary>
            private static void RequestDockRibbon(RibbonDockPosition pos)
            {
                if(RibbonMessageHandler != null)
                {
                    RibbonMessageHandler.RequestDockRibbon((int)pos);
                }

            }
            #region Docking Context Menu helper functions

            ///<summary>
            /// Called by the Owner container to draw the "Docking" part of the RibbonContextMenu.
            ///</summary>
            private void UpdateDockMenuItemCheckState(MenuItem item)
            {
                // Uncheck everything
                foreach (object obj in item.Items)
                {
                    MenuItem menuItem = obj as MenuItem;
                    if (menuItem != null)
                    {
                        menuItem.IsChecked = false;
                    }
                }

                // Check the one we are docked to.
                if (CommonPageHost != null)
                {
                    String tag = "";

                    // A floating ribbon checks the item tagged "Floating". A dock value not listed
                    // here leaves the tag empty, and no item is checked.
                    switch (CommonPageHost.ActiveRibbon.Dock)
                    {
                        case RibbonDock.Left: tag = "DockLeft"; break;
                        case RibbonDock.Right: tag = "DockRight"; break;
                        case RibbonDock.Top: tag = "DockTop"; break;
                        case RibbonDock.Bottom: tag = "DockBottom"; break;
                        case RibbonDock.Floating: tag = "Floating"; break;
                    }

                    MenuItem docking_mi = FindByTag(item, tag);
                    if (docking_mi != null)
                    {
                        docking_mi.IsChecked = true;
                    }
                }
            }

            private MenuItem FindByTag(MenuItem item, string tag)
            {
                foreach (object obj in item.Items)
                {
                    MenuItem menuItem = obj as MenuItem;
                    // Every MenuItem child is expected to have a Tag; the comparison is made on
                    // that Tag.
                    if ((menuItem != null) && menuItem.Tag.Equals(tag))
                    {
                        return menuItem;
                    }
                }
                return null;
            }
            #endregion
        }

        #region Initialization
        /// <summary>
        /// Initializes the current theme with the provided color.
        /// </summary>
        private static void _SetupRibbonTheme()
        {
            // Only the dark theme replaces the theme object. The light theme keeps the current
            // object and only has its brushes overwritten below.
            if (InvThemeManager.Instance.CurrentThemeType == InvThemeType.Dark)
            {
                Autodesk.Internal.Windows.Theme invTheme = InvAIRLookResources.Module.InvThemes[InvThemeManager.Instance.CurrentThemeType == InvThemeType.Light ? "_InvLightTheme" : "_InvDarkBlueTheme"] as Autodesk.Internal.Windows.Theme;

                if (invTheme != null)
                {
                    ComponentManager.CurrentTheme = invTheme;
                }
            }

            // These brushes are written into whichever theme object is current, so they must run
            // after any theme replacement above.
            ComponentManager.CurrentTheme.Ribbon.PanelBarBackground = InvTheme.Current.PanelBarBackground;
            ComponentManager.CurrentTheme.Ribbon.TabBarBackground = InvTheme.Current.TabBarBackground;
            ComponentManager.CurrentTheme.Ribbon.TabBarBorder = InvTheme.Current.TabBarBorder;
            ComponentManager.CurrentTheme.Ribbon.TabOverflowArrowIdleBrush = InvTheme.Current.MainTab_TabHeaderForeground;

            ComponentManager.CurrentTheme.Ribbon.ItemStyle.GalleryBackgroundFillBrush = InvTheme.Current.MainTab_PanelBackground;

            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelContentBackground = InvTheme.Current.MainTab_PanelContentBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelBackground = InvTheme.Current.MainTab_PanelBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelBackgroundVerticalLeft = InvTheme.Current.MainTab_PanelBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelBackgroundVerticalRight = InvTheme.Current.MainTab_PanelBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelTitleBorderBrushVertical = Brushes.Transparent;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelTitleBackground = InvTheme.Current.MainTab_PanelTitleBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelSeparatorBrush = InvTheme.Current.MainTab_PanelSeparator;
            ComponentManager.CurrentTheme.Ribbon.MainTab.PanelBorder = InvTheme.Current.MainTab_PanelBorder;
            ComponentManager.CurrentTheme.Ribbon.MainTab.InnerBorder = InvTheme.Current.MainTab_InnerBorder;
            ComponentManager.CurrentTheme.Ribbon.MainTab.OuterBorder = InvTheme.Current.MainTab_OuterBorder;

            ComponentManager.CurrentTheme.Ribbon.MainTab.TabHeaderForeground = InvTheme.Current.MainTab_TabHeaderForeground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.TabHeaderBackground = InvTheme.Current.MainTab_TabHeaderBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.SelectedTabHeaderForeground = InvTheme.Current.MainTab_SelectedTabHeaderForeground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.SelectedTabHeaderBackground = InvTheme.Current.MainTab_SelectedTabHeaderBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.SlideoutPanelSeparatorColor = InvTheme.Current.MainTab_SlideoutPanelSeparatorBrush;
            ComponentManager.CurrentTheme.Ribbon.MainTab.RolloverTabHeaderBorder = InvTheme.Current.MainTab_RolloverTabHeaderBorder;
            ComponentManager.CurrentTheme.Ribbon.MainTab.RolloverTabHeaderBackground = InvTheme.Current.MainTab_RolloverTabHeaderBackground;
            ComponentManager.CurrentTheme.Ribbon.MainTab.RolloverTabHeaderForeground = InvTheme.Current.MainTab_RolloverTabHeaderForeground;

            ComponentManager.CurrentTheme.Ribbon.ItemStyle.ComboBoxBackgroundBrush = InvTheme.Current.MainTab_PanelContentBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.GalleryBackgroundFillBrush = InvTheme.Current.MainTab_PanelContentBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.SeparatorBrush = InvTheme.Current.MainTab_PanelSeparator;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.StandardButtonBorderBrush = InvTheme.Current.MainTab_SlideoutPanelSeparatorBrush;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.StandardButtonBackground = InvTheme.Current.MainTab_PanelBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.StandardButtonWithTextBorderBrush = InvTheme.Current.MainTab_SlideoutPanelSeparatorBrush;

            // QAT theme settings - most text settings are done in _SetupRibbonHoverOverStyle()
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.TextForeground = InvTheme.Current.QAT_TextForeground;
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.ComboBoxBackgroundBrush = InvTheme.Current.QAT_ComboBoxBackgroundBrush;

            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.ArrowBrush =InvTheme.Current.QAT_DropDownArrowBrush;

            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.ComboBoxArrowBrush = InvTheme.Current.QAT_ComboBoxArrowBrush;
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.ComboBoxBorderBrush = InvTheme.Current.QAT_ComboBoxBorderBrush;

            // InfoCenter Login button foreground.
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.LoginTextForeground = InvTheme.Current.InfoCenter_LoginBoxForeground;

            // Hover and pressed styles are set last. SwitchRibbon calls the same method alone to
            // reapply them after its theme toggle.
            _SetupRibbonHoverOverStyle();
        }

        private static void _SetupRibbonHoverOverStyle()
        {
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.RollOverButtonBackgroundBrush = InvTheme.Current.RibbonItem_RollOverButtonBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.RollOverButtonBorderBrush = InvTheme.Current.RibbonItem_RollOverButtonBorder;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.PressedButtonBackgroundBrush = InvTheme.Current.RibbonItem_PressedButtonBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.PressedButtonBorderBrush = InvTheme.Current.RibbonItem_PressedButtonBorder;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.ActiveButtonBackgroundBrush = InvTheme.Current.RibbonItem_ActiveButtonBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.ActiveButtonBorderBrush = InvTheme.Current.RibbonItem_ActiveButtonBorder;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.RollOverListButtonBackgroundBrush = InvTheme.Current.RibbonItem_ActiveButtonBackground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.TextForeground = InvTheme.Current.MainTab_SelectedTabHeaderForeground;
            ComponentManager.CurrentTheme.Ribbon.ItemStyle.DisabledTextForeground = InvTheme.Current.MainTab_TabHeaderForeground;

            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.RollOverButtonBackgroundBrush = InvTheme.Current.QAT_RollOverButtonBackground;
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.RollOverButtonBorderBrush = InvTheme.Current.QAT_RollOverButtonBorder;
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.PressedButtonBackgroundBrush = InvTheme.Current.QAT_PressedButtonBackground;
            ComponentManager.CurrentTheme.ToolbarItem.QuickAccessToolBarItemStyle.PressedButtonBorderBrush = InvTheme.Current.QAT_PressedButtonBorder;
        }

        /// <summary>
        /// Initializes current theme of the info toolbar.
        /// </summary>
        private static void _SetupInfoCenterToolbarTheme()
        {
            ComponentManager.InfoCenterToolBar.Source.Theme.ActiveBrush = InvTheme.Current.QAT_ActiveBrush;
            ComponentManager.InfoCenterToolBar.Source.Theme.InactiveBrush = InvTheme.Current.QAT_InactiveBrush;
        }
        #endregion

        /// <summary>
        /// Initializes the current theme of the Application/Main Menu Button, and the menus that it
        /// pops up.
        /// </summary>
        private static void _SetupAppMenuTheme()
        {
            ComponentManager.CurrentTheme.ApplicationMenu.Foreground = InvTheme.Current.ApplicationMenuForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.Arrow = InvTheme.Current.ApplicationMenuArrowColor;
            ComponentManager.CurrentTheme.ApplicationMenu.Border = InvTheme.Current.ApplicationMenuBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.Background = InvTheme.Current.ApplicationMenuBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentBackground = InvTheme.Current.ApplicationMenuDocumentBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentBorder = InvTheme.Current.ApplicationMenuDocumentBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainSeparator = InvTheme.Current.ApplicationMenuMainSeparatorColor;
            ComponentManager.CurrentTheme.ApplicationMenu.InactiveForeground = InvTheme.Current.ApplicationMenuInactiveForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxBorder = InvTheme.Current.ApplicationMenuTextBoxBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxBackground = InvTheme.Current.ApplicationMenuTextBoxBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxBorderRollOver = InvTheme.Current.ApplicationMenuTextBoxBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxBorderFocused = InvTheme.Current.ApplicationMenuTextBoxBorderFocusedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxButtonBackground = InvTheme.Current.ApplicationMenuTextBoxButtonBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxButtonBackgroundRollOver = InvTheme.Current.ApplicationMenuTextBoxButtonBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.TextBoxButtonBackgroundPressed = InvTheme.Current.ApplicationMenuTextBoxButtonBackgroundPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchBorder = InvTheme.Current.ApplicationMenuSearchBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchEmptyBackground = InvTheme.Current.ApplicationMenuSearchEmptyBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchMatchBackground = InvTheme.Current.ApplicationMenuSearchMatchBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchBackground = InvTheme.Current.ApplicationMenuSearchBackgroundcolor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchGroupForeground = InvTheme.Current.ApplicationMenuSearchGroupForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchGroupSeparator = InvTheme.Current.ApplicationMenuSearchGroupSeparatorColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchLocationForeground = InvTheme.Current.ApplicationMenuSearchLocationForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchItemBorderSelected = InvTheme.Current.ApplicationMenuSearchItemBorderSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SearchItemBackgroundSelected = InvTheme.Current.ApplicationMenuSearchItemBackgroundSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ScrollButtonBorder = InvTheme.Current.ApplicationMenuScrollButtonBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ScrollButtonBackground = InvTheme.Current.ApplicationMenuScrollButtonBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ScrollButtonBorderRollOver = InvTheme.Current.ApplicationMenuScrollButtonBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ScrollButtonBackgroundRollOver = InvTheme.Current.ApplicationMenuScrollButtonBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackground = InvTheme.Current.ApplicationMenuRadioButtonBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorder = InvTheme.Current.ApplicationMenuRadioButtonBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackgroundRollOver = InvTheme.Current.ApplicationMenuRadioButtonBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorderRollOver = InvTheme.Current.ApplicationMenuRadioButtonBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackgroundPressed = InvTheme.Current.ApplicationMenuRadioButtonBackgroundPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorderPressed = InvTheme.Current.ApplicationMenuRadioButtonBorderPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackgroundChecked = InvTheme.Current.ApplicationMenuRadioButtonBackgroundCheckedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorderChecked = InvTheme.Current.ApplicationMenuRadioButtonBorderCheckedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackgroundCheckedRollOver = InvTheme.Current.ApplicationMenuRadioButtonBackgroundCheckedRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorderCheckedRollOver = InvTheme.Current.ApplicationMenuRadioButtonBorderCheckedRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBackgroundCheckedPressed = InvTheme.Current.ApplicationMenuRadioButtonBackgroundCheckedPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.RadioButtonBorderCheckedPressed = InvTheme.Current.ApplicationMenuRadioButtonBorderCheckedPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonForeground = InvTheme.Current.ApplicationMenuButtonForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBackground = InvTheme.Current.ApplicationMenuButtonBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBorder = InvTheme.Current.ApplicationMenuButtonBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBackgroundRollOver = InvTheme.Current.ApplicationMenuButtonBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBorderRollOver = InvTheme.Current.ApplicationMenuButtonBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBackgroundPressed = InvTheme.Current.ApplicationMenuButtonBackgroundPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ButtonBorderPressed = InvTheme.Current.ApplicationMenuButtonBorderPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownCheckmark = InvTheme.Current.ApplicationMenuDropDownCheckmarkColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBackground = InvTheme.Current.ApplicationMenuDropDownBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBorder = InvTheme.Current.ApplicationMenuDropDownBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBackgroundRollOver = InvTheme.Current.ApplicationMenuDropDownBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBorderRollOver = InvTheme.Current.ApplicationMenuDropDownBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBackgroundSelected = InvTheme.Current.ApplicationMenuDropDownBackgroundSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DropDownBorderSelected = InvTheme.Current.ApplicationMenuDropDownBorderSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupForeground = InvTheme.Current.ApplicationMenuDocumentGroupForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupSeparator = InvTheme.Current.ApplicationMenuDocumentGroupSeparatorColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupArrow = InvTheme.Current.ApplicationMenuDocumentGroupArrowColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupArrowRollOver = InvTheme.Current.ApplicationMenuDocumentGroupArrowRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupArrowPressed = InvTheme.Current.ApplicationMenuDocumentGroupArrowPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupBorderRollOver = InvTheme.Current.ApplicationMenuDocumentGroupBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupBackgroundRollOver = InvTheme.Current.ApplicationMenuDocumentGroupBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupBorderPressed = InvTheme.Current.ApplicationMenuDocumentGroupBorderPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentGroupBackgroundPressed = InvTheme.Current.ApplicationMenuDocumentGroupBackgroundPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentItemBorderSelected = InvTheme.Current.ApplicationMenuDocumentItemBorderSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.DocumentItemBackgroundSelected = InvTheme.Current.ApplicationMenuDocumentItemBackgroundSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SecondLevelTitleForeground = InvTheme.Current.ApplicationMenuSecondLevelTitleForegroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SecondLevelTitleSeparator = InvTheme.Current.ApplicationMenuSecondLevelTitleSeparatorColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SecondLevelBackground = InvTheme.Current.ApplicationMenuSecondLevelBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.SecondLevelBorder = InvTheme.Current.ApplicationMenuSecondLevelBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ItemBorderSelected = InvTheme.Current.ApplicationMenuItemBorderSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ItemBackgroundSelected = InvTheme.Current.ApplicationMenuItemBackgroundSelectedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.ItemBackgroundRollOver = InvTheme.Current.ApplicationMenuItemBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.NLevelBackground = InvTheme.Current.ApplicationMenuNLevelBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.NLevelBorder = InvTheme.Current.ApplicationMenuNLevelBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBackground = InvTheme.Current.ApplicationMenuMainButtonBackgroundColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBackgroundRollOver = InvTheme.Current.ApplicationMenuMainButtonBackgroundRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBackgroundPressed = InvTheme.Current.ApplicationMenuMainButtonBackgroundPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBorder = InvTheme.Current.ApplicationMenuMainButtonBorderColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBorderRollOver = InvTheme.Current.ApplicationMenuMainButtonBorderRollOverColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBorderPressed = InvTheme.Current.ApplicationMenuMainButtonBorderPressedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBackgroundFocused = InvTheme.Current.ApplicationMenuMainButtonBackgroundFocusedColor;
            ComponentManager.CurrentTheme.ApplicationMenu.MainButtonBorderFocused = InvTheme.Current.ApplicationMenuMainButtonBorderFocusedColor;

            // MRU Header Icons
            String path = InvThemeManager.Instance.GetThemeImagePath(false) + "AppMenu/";
            
            ComponentManager.CurrentTheme.ApplicationMenu.RecentDocumentImage = InvFlowRibbonUtil.Image(path + "App_Menu_Recent_Documents.png");
            ComponentManager.CurrentTheme.ApplicationMenu.OpenDocumentImage = InvFlowRibbonUtil.Image(path + "App_Menu_Open_Documents.png");
            ComponentManager.CurrentTheme.ApplicationMenu.PinnedImage = InvFlowRibbonUtil.Image(path + "App_menu_Pinned.png");
            ComponentManager.CurrentTheme.ApplicationMenu.UnpinnedImage = InvFlowRibbonUtil.Image(path + "App_menu_Unpinned.png");
            ComponentManager.CurrentTheme.ApplicationMenu.ViewImage = InvFlowRibbonUtil.Image(path + "App_Menu_Preview_Size.png");
        }

    }
    #endregion
}
