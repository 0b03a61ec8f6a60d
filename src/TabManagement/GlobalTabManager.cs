using System.Collections.Generic;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.TabManagement
{
    /// <summary>
    /// The register of global tabs: tabs that stand in every ribbon, shown and hidden together.
    /// </summary>
    public static class GlobalTabManager
    {
        private static readonly Dictionary<string, GlobalTabItem> s_tabs = new Dictionary<string, GlobalTabItem>();

        /// <summary>
        /// Registers the tab and creates it in each ribbon that does not hold it yet.
        /// </summary>
        /// <param name="tabId">Id of the tab.</param>
        /// <param name="bVisible">Whether the tab is shown.</param>
        /// <param name="bBlockAPI">Whether the API calls leave the tab alone.</param>
        /// <param name="bCustom">Whether the tab is a custom tab rather than a static one; a custom
        /// tab is reported as API created.</param>
        public static void AddTab(string tabId, bool bVisible, bool bBlockAPI, bool bCustom)
        {
            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                if (ribbon.FindTab(tabId) == null)
                {
                    InvFlowRibbonTab tab = new InvFlowRibbonTab();
                    tab.Id = tabId;
                    tab.Title = tabId;
                    InvControls.SetIsAPICreated(tab, bCustom);
                    ribbon.Tabs.Add(tab);
                }
            }

            GlobalTabItem item = new GlobalTabItem(tabId, bBlockAPI);
            s_tabs[tabId] = item;
            item.IsVisible = bVisible;
        }

        /// <summary>
        /// The registered tab, or null for an id that is not registered.
        /// </summary>
        public static GlobalTabItem FindTab(string tabId)
        {
            GlobalTabItem item = null;
            s_tabs.TryGetValue(tabId, out item);
            return item;
        }

        public static bool IsTabVisible(string tabId)
        {
            GlobalTabItem item = FindTab(tabId);
            return item != null && item.IsVisible;
        }
    }

    /// <summary>
    /// One global tab.
    /// </summary>
    public class GlobalTabItem
    {
        private bool m_bIsVisible = false;

        internal GlobalTabItem(string tabId, bool bBlockAPI)
        {
            Id = tabId;
            BlockAPI = bBlockAPI;
        }

        public string Id { get; }

        /// <summary>
        /// Whether the API calls leave this tab alone.
        /// </summary>
        public bool BlockAPI { get; }

        /// <summary>
        /// Shows or hides the tab in every ribbon.
        /// </summary>
        public bool IsVisible
        {
            get { return m_bIsVisible; }
            set
            {
                m_bIsVisible = value;
                foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
                {
                    RibbonTab tab = ribbon.FindTab(Id);
                    if (tab != null)
                    {
                        tab.IsVisible = value;
                    }
                }
            }
        }
    }
}
