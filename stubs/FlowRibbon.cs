// Stand-in for the host's flow ribbon (Autodesk.Ribbon.FlowRibbon): the register of ribbons, the
// current ribbon, the appearance, and the shared ribbon context menu. Layout and reflow are the
// host's: here they only keep the state that callers read back.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public enum RibbonAppearance { Flow }

    /// <summary>
    /// The container of the application's ribbons, all in one cell; the visible one shows.
    /// </summary>
    public class MultipleRibbonsPanel : Grid
    {
    }

    public class FlowRibbonSeparator : RibbonSeparator
    {
    }

    public class FlowRibbonPanelSource : RibbonPanelSource
    {
        public RibbonItemCollection OriginalItems { get; } = new RibbonItemCollection();

        /// <summary>
        /// Adds each command that the panel does not hold yet.
        /// </summary>
        public void SetupCommands(RibbonItemCollection commands)
        {
            foreach (RibbonItem command in commands)
            {
                if (!Items.Any(x => x.Id == command.Id))
                {
                    Items.Add(command);
                }
            }
        }
    }

    public class FlowRibbonControl : RibbonControl
    {
        private static readonly Collection<FlowRibbonControl> s_ribbons = new Collection<FlowRibbonControl>();
        private static FlowRibbonControl s_currentRibbon = null;
        private static RibbonAppearance s_appearance = RibbonAppearance.Flow;
        private static MenuItem s_appearanceMenuItem = null;
        private static ContextMenu s_contextMenu = null;

        public FlowRibbonControl()
        {
            ContextMenu = RibbonContextMenu();
        }

        public string VisibleName { get; set; }

        /// <summary>
        /// True until the ribbon's tabs are reflowed, which the first layout does.
        /// </summary>
        public bool FirstTimeFlag { get; private set; } = true;

        public void ReflowTabs()
        {
            FirstTimeFlag = false;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (FirstTimeFlag)
            {
                ReflowTabs();
            }
            return base.MeasureOverride(constraint);
        }

        public static Collection<FlowRibbonControl> Ribbons()
        {
            return s_ribbons;
        }

        public static FlowRibbonControl GetRibbonById(string id)
        {
            return s_ribbons.FirstOrDefault(x => x.Id == id);
        }

        public static FlowRibbonControl CurrentRibbon()
        {
            return s_currentRibbon;
        }

        public static void SetCurrentRibbon(FlowRibbonControl ribbon)
        {
            s_currentRibbon = ribbon;
            ComponentManager.Ribbon = ribbon;
        }

        public static RibbonAppearance GetRibbonAppearance()
        {
            return s_appearance;
        }

        public static void SetRibbonAppearance(RibbonAppearance appearance)
        {
            s_appearance = appearance;
        }

        /// <summary>
        /// Lays the ribbons out for the appearance; the layout is the host's.
        /// </summary>
        public static void SetFlowParameters(RibbonAppearance appearance, bool bBeforeImageReload)
        {
        }

        /// <summary>
        /// Fits the ribbon popups to the host window; the layout is the host's.
        /// </summary>
        public static void HostWindowResized(Size newSize)
        {
        }

        public static void HostWindowMoved()
        {
        }

        public static void DockRibbon(RibbonDock dock, bool bApplicationIsReady)
        {
            foreach (FlowRibbonControl ribbon in s_ribbons)
            {
                ribbon.Dock = dock;
            }
        }

        /// <summary>
        /// Marks every ribbon to be reflowed before it is shown again.
        /// </summary>
        public static void SetNeedToReflowAllRibbons()
        {
            foreach (FlowRibbonControl ribbon in s_ribbons)
            {
                ribbon.FirstTimeFlag = true;
            }
        }

        public static MenuItem GetRibbonAppearanceMenuItem()
        {
            if (s_appearanceMenuItem == null)
            {
                s_appearanceMenuItem = new MenuItem { Header = "Ribbon Appearance" };
            }
            return s_appearanceMenuItem;
        }

        /// <summary>
        /// The context menu that all ribbons share, with the framework's own items.
        /// </summary>
        private static ContextMenu RibbonContextMenu()
        {
            if (s_contextMenu == null)
            {
                s_contextMenu = new ContextMenu();
                s_contextMenu.Items.Add(new MenuItem { Header = "Tabs", CommandParameter = "ID_Tabs" });
                s_contextMenu.Items.Add(new MenuItem { Header = "Panels", CommandParameter = "ID_Panels" });
                s_contextMenu.Items.Add(new MenuItem { Header = "Show Panel Titles", CommandParameter = "ID_ShowPanelTitles", IsCheckable = true });
                s_contextMenu.Items.Add(new Separator());
                s_contextMenu.Items.Add(GetRibbonAppearanceMenuItem());
            }
            return s_contextMenu;
        }

        public static int FindMenuItemUsingCommandParameter(ItemCollection items, string parameter)
        {
            for (int i = 0; i < items.Count; i++)
            {
                MenuItem menuItem = items[i] as MenuItem;
                if (menuItem != null && parameter.Equals(menuItem.CommandParameter))
                {
                    return i;
                }
            }
            return -1;
        }

        public static void RemoveSeparators(ItemCollection items, string tag)
        {
            foreach (Separator separator in items.OfType<Separator>().Where(x => tag.Equals(x.Tag)).ToList())
            {
                items.Remove(separator);
            }
        }

        /// <summary>
        /// Removes each separator that follows another one.
        /// </summary>
        public static void RemoveDupSeparators(ItemCollection items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                if (items[i] is Separator && items[i - 1] is Separator)
                {
                    items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Inserts a tagged separator at index, or at the end when index is past it, and returns
        /// the index after it. With bSkipAfterSeparator, none is added at the start or after
        /// another separator, and the index is returned as it is.
        /// </summary>
        public static int AddSeparator(ItemCollection items, int index, bool bSkipAfterSeparator, string tag)
        {
            if (index > items.Count)
            {
                index = items.Count;
            }

            if (bSkipAfterSeparator && (index == 0 || items[index - 1] is Separator))
            {
                return index;
            }

            items.Insert(index, new Separator { Tag = tag });
            return index + 1;
        }
    }
}
