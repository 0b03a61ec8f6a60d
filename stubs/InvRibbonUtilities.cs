// Stand-in for the application's ribbon utilities (Autodesk.Inventor.InvRibbonUIResources): images,
// the Quick Access Toolbar sources, the idle update, events, command handlers and the InfoCenter
// search box. The host's versions also query the native application, draw, and report usage; these
// keep the state that their callers read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using Autodesk.Internal.InfoCenter;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public delegate void delegate_RibbonInitialized();

    public static class InvFlowRibbonUtil
    {
        private static BitmapCreateOptions s_bitmapCreateOptions = BitmapCreateOptions.None;

        /// <summary>
        /// The handler that the application's buttons send their commands to.
        /// </summary>
        public static BridgeCommandHandler MessageDispatcher { get; set; }

        public static void SetBitmapCreateOptions(BitmapCreateOptions options)
        {
            s_bitmapCreateOptions = options;
        }

        /// <summary>
        /// The image file at path, or null when there is none.
        /// </summary>
        public static BitmapSource Image(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CreateOptions = s_bitmapCreateOptions;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(Path.GetFullPath(path));
            image.EndInit();
            return image;
        }

        /// <summary>
        /// The image of the first ribbon item with this id, or null. The stand-in's items have one
        /// icon each, so bForceUseLightIcon changes nothing.
        /// </summary>
        public static BitmapSource Image(string internalName, bool bLarge, bool bForceUseLightIcon)
        {
            RibbonItem item = InvFlowRibbonControl.FindAllRibbonItemsByID(internalName, false).FirstOrDefault();

            if (item == null)
            {
                return null;
            }
            return (bLarge ? item.LargeImage : item.Image) as BitmapSource;
        }

        /// <summary>
        /// Sends the item's command to the message dispatcher; bOverwriteHandler replaces a handler it has.
        /// </summary>
        public static void InitializeButton(RibbonItem item, bool bOverwriteHandler)
        {
            if (bOverwriteHandler || item.CommandHandler == null)
            {
                item.CommandHandler = MessageDispatcher;
            }
        }

        /// <summary>
        /// Highlighting is drawn by the host.
        /// </summary>
        public static void HighlightRibbon(bool bHighlight)
        {
        }

        public static void RestoreHighlightRibbon()
        {
        }

        /// <summary>
        /// The button images come from the host's theme files.
        /// </summary>
        public static void ReLoadButtonImages()
        {
        }
    }

    /// <summary>
    /// The Quick Access Toolbar's items for one ribbon.
    /// </summary>
    public class QATSource
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    /// <summary>
    /// What the Quick Access Toolbar keeps between sessions: the current ribbon. The check of a
    /// ribbon's separators when it loads is the host's toolbar's.
    /// </summary>
    public class QATPersistentSource
    {
        public string CurrentRibbon { get; set; }

        public void CheckForSeparators(string ribbonId)
        {
        }

        public void RemoveCheckForSeparators(string ribbonId)
        {
        }
    }

    public static class QATUtil
    {
        private static readonly Dictionary<string, QATSource> s_sources = new Dictionary<string, QATSource>();

        public static QATPersistentSource QATPersistentSource { get; } = new QATPersistentSource();

        public static QATSource GetQatSource(string ribbonId)
        {
            if (!s_sources.ContainsKey(ribbonId))
            {
                s_sources.Add(ribbonId, new QATSource());
            }
            return s_sources[ribbonId];
        }

        /// <summary>
        /// Makes sure the ribbon has a source; the toolbar that shows it is the host's.
        /// </summary>
        public static void UpdateQatSource(string ribbonId)
        {
            GetQatSource(ribbonId);
        }

        /// <summary>
        /// Fills the ribbon's source with the items that the customization lists for it.
        /// </summary>
        public static void UpdateQatSource(string ribbonId, XmlDocument customizeXml)
        {
            QATSource source = GetQatSource(ribbonId);
            XmlElement qat = customizeXml?.DocumentElement?.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(x => x.Name == "QAT" && x.GetAttribute("Ribbon") == ribbonId);

            if (qat == null)
            {
                return;
            }

            source.Items.Clear();
            foreach (XmlElement element in qat.ChildNodes.OfType<XmlElement>())
            {
                RibbonItem item = InvFlowRibbonControl.FindAllRibbonItemsByID(element.GetAttribute("Id"), false).FirstOrDefault();
                if (item != null)
                {
                    source.Items.Add(item);
                }
            }
        }

        public static void FindAllQATComboByID(string id, ref System.Collections.ObjectModel.Collection<RibbonItem> combos)
        {
            foreach (InvFlowRibbonComboBox combo in s_sources.Values.SelectMany(x => x.Items).OfType<InvFlowRibbonComboBox>())
            {
                if (combo.Id == id)
                {
                    combos.Add(combo);
                }
            }
        }

        public static void ResetQatContents()
        {
            foreach (QATSource source in s_sources.Values)
            {
                source.Items.Clear();
            }
        }

        /// <summary>
        /// The undo and redo buttons' lists are shown by the host.
        /// </summary>
        public static void SetUndoButtonStack(Tuple<string, int>[] undoStack)
        {
        }

        public static void SetRedoButtonStack(Tuple<string, int>[] redoStack)
        {
        }

        /// <summary>
        /// The stand-in's sources are the toolbar's state, so there is nothing more to save.
        /// </summary>
        public static void SaveCurrentQATStates()
        {
        }

        /// <summary>
        /// The toolbar's New items come from the host's toolbar.
        /// </summary>
        public static void InitializeQatFileNewItems()
        {
        }

        /// <summary>
        /// The toolbar is drawn by the host.
        /// </summary>
        public static void SetupTheme()
        {
        }
    }

    /// <summary>
    /// Brings the ribbons up to date when the application is idle.
    /// </summary>
    public class UpdateUIHelper
    {
        private readonly HashSet<string> m_ribbonsToUpdate = new HashSet<string>();

        public static UpdateUIHelper Instance { get; } = new UpdateUIHelper();

        public bool NeedsFullUpdate { get; set; }

        public void MarkRibbonToUpdate(string ribbonId)
        {
            m_ribbonsToUpdate.Add(ribbonId);
        }

        /// <summary>
        /// Updates the marked ribbons, or all of them when a full update is needed.
        /// </summary>
        public void OnIdleCmdUpdateUi()
        {
            foreach (InvFlowRibbonControl ribbon in FlowRibbonControl.Ribbons().OfType<InvFlowRibbonControl>())
            {
                if (NeedsFullUpdate || m_ribbonsToUpdate.Contains(ribbon.Id))
                {
                    UpdateUIRibbon(ribbon);
                }
            }

            m_ribbonsToUpdate.Clear();
            NeedsFullUpdate = false;
        }

        public void UpdateUIRibbon(InvFlowRibbonControl ribbon)
        {
            foreach (InvFlowRibbonTab tab in ribbon.Tabs.OfType<InvFlowRibbonTab>())
            {
                UpdateUiRibbonTab(tab, false);
            }
            ribbon.ReflowTabs();
        }

        public void UpdateUiRibbonTab(InvFlowRibbonTab tab, bool bReflow)
        {
            foreach (RibbonItem item in tab.Panels.Where(x => x.Source != null).SelectMany(x => InvChildItems.AllItems(x.Source.Items)))
            {
                item.IsEnabled = InvControls.GetItemAvailable(item);
            }
            tab.NeedsUpdateAndReflow = false;

            if (bReflow)
            {
                (tab.Ribbon as FlowRibbonControl)?.ReflowTabs();
            }
        }

        public void UpdateRibbonMenuItem(RibbonMenuItem item)
        {
            item.IsEnabled = InvControls.GetItemAvailable(item);
        }
    }

    public static class UpdateUIUtil
    {
        /// <summary>
        /// Updates the item's state from its command. The internal id of the command is the
        /// host's, so it is left as it is.
        /// </summary>
        public static void UpdateItem(RibbonItem item, ref int internalId)
        {
            item.IsEnabled = InvControls.GetItemAvailable(item);
        }

        /// <summary>
        /// Hides the separators at the start and the end, and those after another visible separator.
        /// </summary>
        public static void TrimSeparators(RibbonItemCollection items)
        {
            RibbonItem previous = null;

            foreach (RibbonItem item in items)
            {
                if (item is RibbonSeparator)
                {
                    item.IsVisible = previous != null && !(previous is RibbonSeparator);
                }

                if (item.IsVisible)
                {
                    previous = item;
                }
            }

            if (previous is RibbonSeparator)
            {
                previous.IsVisible = false;
            }
        }
    }

    public class RibbonEvents
    {
        public static RibbonEvents Instance { get; } = new RibbonEvents();

        public event delegate_RibbonInitialized RibbonInitialized;

        public void Fire_RibbonInitialized()
        {
            RibbonInitialized?.Invoke();
        }
    }

    public static class CommonRibbonUtils
    {
        public static void SetRibbonOrientation(int position, int dockState, InvFlowRibbonControl ribbon)
        {
            ribbon.Dock = (RibbonDock)position;
            InvFlowRibbonControl.SetRibbonDockState((RibbonDockState)dockState);
        }
    }

    /// <summary>
    /// Sends the buttons' commands to the native application. The native side is the host's: a
    /// host derives from this class to receive them.
    /// </summary>
    public class BridgeCommandHandler : ICommand
    {
        /// <summary>
        /// The stand-in's commands can always run, so this never changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
        }
    }

    /// <summary>
    /// The framework's handler for items that have none of their own: it hands them to the bridge.
    /// </summary>
    public class GlobalCommandHandler : ICommand
    {
        private readonly BridgeCommandHandler m_bridge;

        private GlobalCommandHandler(BridgeCommandHandler bridge)
        {
            m_bridge = bridge;
        }

        public event EventHandler CanExecuteChanged
        {
            add { m_bridge.CanExecuteChanged += value; }
            remove { m_bridge.CanExecuteChanged -= value; }
        }

        public static GlobalCommandHandler Initialize(BridgeCommandHandler bridge)
        {
            return new GlobalCommandHandler(bridge);
        }

        public bool CanExecute(object parameter)
        {
            return m_bridge.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            m_bridge.Execute(parameter);
        }
    }

    /// <summary>
    /// Tooltip help: the help itself is the host's.
    /// </summary>
    public class ToolTipHelpHandler
    {
    }

    public static class AlternativeTextSearch
    {
        public static AppFrameSearch SearchTextBox { get; private set; }

        /// <summary>
        /// Creates the specialized search box that stands for the InfoCenter's own.
        /// </summary>
        public static void Replace()
        {
            if (SearchTextBox == null)
            {
                SearchTextBox = new AppFrameSearch();
            }
        }
    }

    public static class HighlightNewManager
    {
        /// <summary>
        /// Sets up the highlighting of new commands from the images in imagePath; the highlighting
        /// is drawn by the host. False when there is no folder.
        /// </summary>
        public static bool Initialize(string imagePath)
        {
            return !string.IsNullOrEmpty(imagePath);
        }
    }

    /// <summary>
    /// Usage analytics: not rebuilt; the stand-in records nothing.
    /// </summary>
    public static class ADPUtil
    {
        public static void Initialize()
        {
        }

        public static void OnSetRibbonOrientation(int position, int dockState)
        {
        }
    }
}
