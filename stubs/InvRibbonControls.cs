// Stand-in for the application's ribbon controls (Autodesk.Inventor.InvRibbonUIResources): its
// ribbon, tab, panel and combo box kinds over the framework's, and the flags it keeps on them.
// The host's controls also query the native application and draw; these keep their state.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public class InvFlowRibbonControl : FlowRibbonControl
    {
        private static bool s_bUseColorIcons = false;

        public static bool DebugToolTips { get; set; }
        public static bool ShowUITestingOptions { get; set; }

        public static void UseColorIcons(bool bUseColorIcons)
        {
            s_bUseColorIcons = bUseColorIcons;
        }

        public static bool UseColorIcons()
        {
            return s_bUseColorIcons;
        }

        public static void SetRibbonDockPosition(RibbonDockPosition position)
        {
            DockRibbon((RibbonDock)position, false);
        }

        /// <summary>
        /// The ribbon's docked or floating window is the host's.
        /// </summary>
        public static void SetRibbonDockState(RibbonDockState state)
        {
        }

        /// <summary>
        /// Whether the ribbons' context menu is open.
        /// </summary>
        public static bool GetPopupOpenedFlag()
        {
            return Ribbons().Any(x => x.ContextMenu != null && x.ContextMenu.IsOpen);
        }

        /// <summary>
        /// The stand-in's ribbons always offer the Tabs entry of their context menu.
        /// </summary>
        public static bool ShowTabContextMenu()
        {
            return true;
        }

        /// <summary>
        /// Every item with this id in the panels of all ribbons, or of the current one only.
        /// </summary>
        public static Collection<RibbonItem> FindAllRibbonItemsByID(string id, bool bCurrentRibbonOnly)
        {
            Collection<RibbonItem> found = new Collection<RibbonItem>();

            foreach (FlowRibbonControl ribbon in Ribbons().Where(x => !bCurrentRibbonOnly || x == CurrentRibbon()))
            {
                foreach (RibbonItem item in ribbon.Tabs.SelectMany(x => x.Panels).Where(x => x.Source != null).SelectMany(x => InvChildItems.AllItems(x.Source.Items)))
                {
                    if (item.Id == id)
                    {
                        found.Add(item);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// The item with this id in this ribbon, with the ids of its tab and panel.
        /// </summary>
        public RibbonItem FindRibbonItemById(string id, ref string tabId, ref string panelId)
        {
            foreach (RibbonTab tab in Tabs)
            {
                foreach (RibbonPanel panel in tab.Panels.Where(x => x.Source != null))
                {
                    RibbonItem item = InvChildItems.AllItems(panel.Source.Items).FirstOrDefault(x => x.Id == id);
                    if (item != null)
                    {
                        tabId = tab.Id;
                        panelId = panel.Source.Id;
                        return item;
                    }
                }
            }
            return null;
        }

        public void ShowContextualTab(InvFlowRibbonTab tab, bool bMerge, bool bActivate)
        {
            tab.IsVisible = true;
            if (bActivate)
            {
                tab.IsActive = true;
            }
        }

        public void OnAppWindowEnable(bool bEnable)
        {
            IsEnabled = bEnable;
        }

        /// <summary>
        /// Asks the native application for the state of the customized panel's items; that is the host's.
        /// </summary>
        public void UpdateItemsInCustomizedPanel()
        {
        }

        /// <summary>
        /// Applies the native application's overrides to the items; that is the host's.
        /// </summary>
        public void UpdateOverrideProperties()
        {
        }

        /// <summary>
        /// Clean screen is drawn by the host.
        /// </summary>
        public void EnterCleanScreen()
        {
        }

        public void LeaveCleanScreen()
        {
        }
    }

    public class InvFlowRibbonTab : RibbonTab
    {
        private bool m_bIsAvailable = true;

        public bool IsMergedContextualTab { get; set; }
        public bool NeedsUpdateAndReflow { get; set; }

        /// <summary>
        /// A tab that is not available is hidden.
        /// </summary>
        public bool IsAvailable
        {
            get { return m_bIsAvailable; }
            set
            {
                m_bIsAvailable = value;
                if (!value)
                {
                    IsVisible = false;
                }
            }
        }

        public bool HasAvailablePanels
        {
            get { return Panels.Any(x => x.IsVisible); }
        }

        public InvFlowRibbonCustomPanel GetCustomizedUserPanel()
        {
            return Panels.OfType<InvFlowRibbonCustomPanel>().FirstOrDefault();
        }

        /// <summary>
        /// Listens to the tab's changes for the native application; that is the host's.
        /// </summary>
        public void AddPropertyChangedHandler()
        {
        }
    }

    public class InvFlowRibbonPanel : RibbonPanel
    {
    }

    /// <summary>
    /// The panel of a tab that holds the user's own commands.
    /// </summary>
    public class InvFlowRibbonCustomPanel : InvFlowRibbonPanel
    {
    }

    public class InvFlowRibbonComboBox : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        /// <summary>
        /// The internal name of the combo's command: its id.
        /// </summary>
        public string ItemUID
        {
            get { return Id; }
        }

        /// <summary>
        /// The combo box's selection is shown by the host.
        /// </summary>
        public void SetCurSel(int index)
        {
        }
    }

    /// <summary>
    /// An entry of a combo box: its Name is its text, its UID its id.
    /// </summary>
    public class InvFlowRibbonComboBoxItem : RibbonButton
    {
        public string Name
        {
            get { return Text; }
            set { Text = value; }
        }

        public string UID
        {
            get { return Id; }
            set { Id = value; }
        }
    }

    public static class InvFlowRibbonItem
    {
        /// <summary>
        /// Registers the application's item kinds with the framework's item creator, which builds
        /// items from the host's ribbon files.
        /// </summary>
        public static void InstallFlowRibbonItemCreator()
        {
        }
    }

    public static class InvChildItems
    {
        /// <summary>
        /// The items a container holds, or null for an item that holds none.
        /// </summary>
        public static RibbonItemCollection GetChildItems(RibbonItem item)
        {
            if (item is RibbonMenuButton menuButton)
            {
                return menuButton.Items;
            }
            if (item is RibbonMenuItem menuItem && menuItem.HasItems)
            {
                return menuItem.Items;
            }
            return null;
        }

        /// <summary>
        /// The items and, depth first, the items they hold.
        /// </summary>
        public static IEnumerable<RibbonItem> AllItems(RibbonItemCollection items)
        {
            foreach (RibbonItem item in items)
            {
                yield return item;

                RibbonItemCollection children = GetChildItems(item);
                if (children != null)
                {
                    foreach (RibbonItem child in AllItems(children))
                    {
                        yield return child;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The flags the application keeps on ribbon tabs, panels and items.
    /// </summary>
    public static class InvControls
    {
        private class Flags
        {
            public bool IsAPICreated;
            public bool IsForcedOff;
        }

        private static readonly ConditionalWeakTable<object, Flags> s_flags = new ConditionalWeakTable<object, Flags>();

        public static bool GetIsAPICreated(object element)
        {
            return s_flags.GetOrCreateValue(element).IsAPICreated;
        }

        public static void SetIsAPICreated(object element, bool bIsAPICreated)
        {
            s_flags.GetOrCreateValue(element).IsAPICreated = bIsAPICreated;
        }

        public static bool GetForcedOff(object element)
        {
            return s_flags.GetOrCreateValue(element).IsForcedOff;
        }

        public static void SetForcedOff(object element, bool bForcedOff)
        {
            s_flags.GetOrCreateValue(element).IsForcedOff = bForcedOff;
        }

        /// <summary>
        /// An item is available when its command can run.
        /// </summary>
        public static bool GetItemAvailable(RibbonItem item)
        {
            return item.CommandHandler == null || item.CommandHandler.CanExecute(item);
        }

        /// <summary>
        /// Drops the application's cache of command states; the cache is the host's.
        /// </summary>
        public static void CleanCacheMap()
        {
        }
    }
}
