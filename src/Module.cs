/*
 * Builds one ResourceDictionary of context-menu items and a warning string the first time
 * MenuResources is read, then caches it. Every later read returns the same dictionary, so each
 * MenuItem in it is a single shared instance. Entries are found by key, and some items also carry
 * a Tag naming the action they stand for.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// The page's own resources.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Null until MenuResources is first read; nothing shown here resets it, so the dictionary
        /// is built at most once per process.
        /// </summary>
        private static ResourceDictionary s_menuResources = null;

        /// <summary>
        /// The items of the ribbon's context menu and the reset warning, built on first use.
        /// </summary>
        public static ResourceDictionary MenuResources
        {
            get
            {
                if (s_menuResources == null)
                {
                    s_menuResources = CreateMenuResources();
                }
                return s_menuResources;
            }
        }

        private static ResourceDictionary CreateMenuResources()
        {
            // The docking items' tags name the position that their click asks the host for.
            MenuItem dockingPositions = new MenuItem { Header = "Docking Positions" };
            // The submenu holds the four positions in a fixed order: Top, Left, Right, Bottom.
            dockingPositions.Items.Add(new MenuItem { Header = "Dock Top", Tag = "DockTop" });
            dockingPositions.Items.Add(new MenuItem { Header = "Dock Left", Tag = "DockLeft" });
            dockingPositions.Items.Add(new MenuItem { Header = "Dock Right", Tag = "DockRight" });
            dockingPositions.Items.Add(new MenuItem { Header = "Dock Bottom", Tag = "DockBottom" });

            ResourceDictionary resources = new ResourceDictionary();
            resources.Add("DockingPositionsMenuItem", dockingPositions);
            // Undock carries a Tag like the docking items do; the entries after it have no Tag and
            // are told apart only by their dictionary key.
            resources.Add("UndockRibbonMenuItem", new MenuItem { Header = "Undock Ribbon", Tag = "UndockRibbon" });
            resources.Add("CustomizeUserCommands", new MenuItem { Header = "Customize User Commands..." });
            resources.Add("ContextualTabs", new MenuItem { Header = "Contextual Tabs" });
            resources.Add("StopUpdatingRibbonUI", new MenuItem { Header = "Stop Updating Ribbon UI" });
            resources.Add("StopTabVisibleChanges", new MenuItem { Header = "Stop Tab Visible Changes" });
            resources.Add("BlockRibbonSwitching", new MenuItem { Header = "Block Ribbon Switching" });
            resources.Add("ResetRibbon", new MenuItem { Header = "Reset Ribbon" });
            // Their handlers read IsChecked after the click has toggled it.
            resources.Add("UseColorIcons", new MenuItem { Header = "Use Color Icons", IsCheckable = true });
            resources.Add("DebugToolTips", new MenuItem { Header = "Debug ToolTips", IsCheckable = true });
            resources.Add("ReloadIBLEnvironments", new MenuItem { Header = "Reload IBL Environments" });
            resources.Add("ShowDebugTabMenuItem", new MenuItem { Header = "Show Debug Tab" });
            // The only entry that is a string rather than a MenuItem, so readers of this key must
            // not cast it to MenuItem.
            resources.Add("ResetRibbonWarning", "Resetting the ribbon restores its default layout, tabs, Quick Access Toolbar and application menu, and removes your customizations. Do you want to continue?");
            return resources;
        }
    }
}
