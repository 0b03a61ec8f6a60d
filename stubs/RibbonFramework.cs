// Stand-in for the host's ribbon framework (Autodesk.Windows): the component manager, the ribbon
// control and its model (tabs, panels, items), and the context menu hook. It draws nothing: the
// real framework renders and lays out the ribbon; here the model keeps what is set on it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Internal.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Windows
{
    public enum RibbonAutoHideMode { None, AutoHide }

    /// <summary>
    /// Where a ribbon is docked. The values match those of RibbonDockPosition.
    /// </summary>
    public enum RibbonDock { Top, Left, Right, Bottom, Floating }

    /// <summary>
    /// A docking request. The values match those of RibbonDock.
    /// </summary>
    public enum RibbonDockPosition { Top, Left, Right, Bottom, Undocked }

    public enum RibbonDockState { }

    public enum QuickAccessToolBarLocation { Undocked }

    public enum RibbonContextMenuTarget { RibbonPanel, RibbonTabHeader }

    /// <summary>
    /// The framework's global state: the current ribbon, theme, menus and InfoCenter toolbar.
    /// </summary>
    public static class ComponentManager
    {
        private static InfoToolbar s_infoCenterToolBar = null;

        public static event PropertyChangedEventHandler PropertyChanged;

        public static RibbonMenuButton HelpButton { get; } = new RibbonMenuButton();
        public static ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
        public static ComponentSettings Settings { get; } = new ComponentSettings();
        public static Theme CurrentTheme { get; set; } = Themes.Light;
        public static RibbonControl Ribbon { get; set; }
        public static ICommand CommandHandler { get; set; }
        public static QuickAccessToolBarLocation QuickAccessToolBarLocation { get; set; }

        /// <summary>
        /// Null until the host creates the toolbar; setting it raises PropertyChanged.
        /// </summary>
        public static InfoToolbar InfoCenterToolBar
        {
            get { return s_infoCenterToolBar; }
            set
            {
                s_infoCenterToolBar = value;
                PropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(InfoCenterToolBar)));
            }
        }

        /// <summary>
        /// Saving and restoring the registered sources is the host's.
        /// </summary>
        public static void AddPersistentObjectSource(object source)
        {
        }

        public static void RemovePersistentObjectSource(object source)
        {
        }

        /// <summary>
        /// The stand-in's ribbons take no keys of their own, so every message is left to the host.
        /// </summary>
        public static bool ProcessKey(uint messageId, IntPtr wParam, IntPtr lParam, IntPtr hwnd)
        {
            return false;
        }
    }

    public class ComponentSettings
    {
        public BitmapScalingMode ImageScalingMode { get; set; }
    }

    /// <summary>
    /// The application menu: its items and its two document lists.
    /// </summary>
    public class ApplicationMenu
    {
        public RibbonMenuItem MenuContent { get; } = new RibbonMenuItem();
        public bool ShowRecentDocuments { get; set; } = true;
        public bool ShowOpenDocuments { get; set; } = true;
    }

    /// <summary>
    /// Called by a ribbon when its context menu opens and closes.
    /// </summary>
    public interface IContextMenuHandler
    {
        void RibbonControl_ContextMenuOpened(object sender, RibbonContextMenuEventArgs e);
        void RibbonControl_ContextMenuClosed(object sender, RibbonContextMenuEventArgs e);
    }

    public class RibbonContextMenuEventArgs : EventArgs
    {
        public RibbonContextMenuEventArgs(RibbonContextMenuTarget target, RibbonTab tab, RibbonItem item, ContextMenu contextMenu)
        {
            Target = target;
            Tab = tab;
            Item = item;
            ContextMenu = contextMenu;
        }

        public RibbonContextMenuTarget Target { get; }
        public RibbonTab Tab { get; }
        public RibbonItem Item { get; }
        public ContextMenu ContextMenu { get; }
    }

    /// <summary>
    /// A ribbon: its tabs, docking and auto-hide state, and the handlers of its context menu.
    /// </summary>
    public class RibbonControl : Control, INotifyPropertyChanged
    {
        private readonly List<IContextMenuHandler> m_contextMenuHandlers = new List<IContextMenuHandler>();
        private RibbonAutoHideMode m_autoHideMode = RibbonAutoHideMode.None;

        public RibbonControl()
        {
            Tabs = new RibbonTabCollection(this);

            // A plain surface, so that the ribbon can be right-clicked; drawing the ribbon is the host's.
            FrameworkElementFactory surface = new FrameworkElementFactory(typeof(Border));
            surface.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            Template = new ControlTemplate(typeof(RibbonControl)) { VisualTree = surface };
            Background = SystemColors.ControlBrush;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public RibbonTabCollection Tabs { get; }
        public RibbonDock Dock { get; set; }

        public RibbonAutoHideMode AutoHideMode
        {
            get { return m_autoHideMode; }
            set
            {
                m_autoHideMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentAutoHideMode)));
            }
        }

        public RibbonAutoHideMode CurrentAutoHideMode
        {
            get { return m_autoHideMode; }
        }

        public RibbonTab ActiveTab
        {
            get { return Tabs.FirstOrDefault(x => x.IsActive); }
            set
            {
                if (value != null)
                {
                    value.IsActive = true;
                }
            }
        }

        /// <summary>
        /// The panels torn off the ribbon, found anew on each call.
        /// </summary>
        public List<RibbonPanel> FloatingPanels
        {
            get { return Tabs.SelectMany(x => x.Panels).Where(x => x.IsFloating).ToList(); }
        }

        public RibbonTab FindTab(string id)
        {
            return Tabs.FirstOrDefault(x => x.Id == id);
        }

        public void AddContextMenuHandler(IContextMenuHandler handler)
        {
            m_contextMenuHandlers.Add(handler);
        }

        /// <summary>
        /// A right-click on the ribbon targets the header of its active tab.
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            RibbonContextMenuEventArgs args = new RibbonContextMenuEventArgs(RibbonContextMenuTarget.RibbonTabHeader, ActiveTab, null, ContextMenu);

            foreach (IContextMenuHandler handler in m_contextMenuHandlers)
            {
                handler.RibbonControl_ContextMenuOpened(this, args);
            }
        }

        protected override void OnContextMenuClosing(ContextMenuEventArgs e)
        {
            base.OnContextMenuClosing(e);
            RibbonContextMenuEventArgs args = new RibbonContextMenuEventArgs(RibbonContextMenuTarget.RibbonTabHeader, ActiveTab, null, ContextMenu);

            foreach (IContextMenuHandler handler in m_contextMenuHandlers)
            {
                handler.RibbonControl_ContextMenuClosed(this, args);
            }
        }
    }

    /// <summary>
    /// The tabs of one ribbon; a tab added here knows its ribbon.
    /// </summary>
    public class RibbonTabCollection : Collection<RibbonTab>
    {
        private readonly RibbonControl m_ribbon;

        public RibbonTabCollection(RibbonControl ribbon)
        {
            m_ribbon = ribbon;
        }

        protected override void InsertItem(int index, RibbonTab item)
        {
            item.Ribbon = m_ribbon;
            base.InsertItem(index, item);
        }
    }

    public class RibbonTab
    {
        private bool m_bIsActive = false;

        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsContextualTab { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();
        public RibbonControl Ribbon { get; internal set; }

        /// <summary>
        /// One tab of a ribbon is active: activating this one deactivates the others.
        /// </summary>
        public bool IsActive
        {
            get { return m_bIsActive; }
            set
            {
                if (value && Ribbon != null)
                {
                    foreach (RibbonTab tab in Ribbon.Tabs)
                    {
                        tab.m_bIsActive = false;
                    }
                }
                m_bIsActive = value;
            }
        }

        public RibbonPanel FindPanel(string id)
        {
            return Panels.FirstOrDefault(x => x.Source != null && x.Source.Id == id);
        }
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsFloating { get; set; }

        public RibbonItem FindItem(string id)
        {
            return Source?.Items.FirstOrDefault(x => x.Id == id);
        }
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem>
    {
    }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public ICommand CommandHandler { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonMenuItem : RibbonButton
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public bool HasItems
        {
            get { return Items.Count > 0; }
        }
    }

    /// <summary>
    /// A button with a drop-down menu; opening the drop-down raises DropDownOpened.
    /// </summary>
    public class RibbonMenuButton : RibbonButton
    {
        private bool m_bIsDropDownOpen = false;

        public event EventHandler<EventArgs> DropDownOpened;

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public bool IsDropDownOpen
        {
            get { return m_bIsDropDownOpen; }
            set
            {
                m_bIsDropDownOpen = value;
                if (value)
                {
                    DropDownOpened?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// The element that holds one item in a toolbar: its DataContext is the item, its content a DockPanel.
    /// </summary>
    public class RibbonItemControl : ContentControl
    {
        public RibbonItemControl(RibbonItem item)
        {
            DataContext = item;
            Content = new DockPanel();
        }
    }
}
