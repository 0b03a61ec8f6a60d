// Stand-in for the host's InfoCenter toolbar (Autodesk.Windows.ToolBars), its sign-in button
// (Autodesk.Private.Windows.ToolBars) and its search box (Autodesk.Internal.InfoCenter). The
// toolbar holds the framework's own buttons and the sign-in button, one RibbonItemControl per
// item; the host's toolbar also draws and signs in.
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows;

namespace Autodesk.Windows.ToolBars
{
    /// <summary>
    /// The InfoCenter toolbar: a row of item controls, one per item. The framework's own buttons
    /// (communication center, favorites, Exchange and the licensing slot) and the sign-in button
    /// are among them.
    /// </summary>
    public class InfoToolbar : StackPanel
    {
        public InfoToolbar()
        {
            Orientation = Orientation.Horizontal;
            Items.CollectionChanged += Items_CollectionChanged;
            Items.Add(new RibbonButton { Id = "ID_IC_CommunicationCenterButton" });
            Items.Add(new RibbonButton { Id = "ID_IC_FavoritesButton" });
            Items.Add(new RibbonButton { Id = "ID_IC_ExchangeButton" });
            Items.Add(new RibbonButton { Id = "ID_IC_ClicUIButton" });
            Items.Add(WebServicesLoginButton);
        }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public WebServicesLoginButton WebServicesLoginButton { get; } = new WebServicesLoginButton();
        public InfoToolbarSource Source { get; } = new InfoToolbarSource();

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Children.Clear();
            foreach (RibbonItem item in Items)
            {
                Children.Add(new RibbonItemControl(item));
            }
        }
    }

    public class InfoToolbarSource
    {
        public ToolbarTheme Theme { get; } = new ToolbarTheme();
    }

    public class ToolbarTheme
    {
        public Brush ActiveBrush { get; set; }
        public Brush InactiveBrush { get; set; }
    }
}

namespace Autodesk.Private.Windows.ToolBars
{
    /// <summary>
    /// The sign-in button of the InfoCenter toolbar, with its drop-down menu.
    /// </summary>
    public class WebServicesLoginButton : RibbonMenuButton
    {
    }
}

namespace Autodesk.Internal.InfoCenter
{
    /// <summary>
    /// The InfoCenter search text box.
    /// </summary>
    public class AppFrameSearch : TextBox
    {
    }
}
