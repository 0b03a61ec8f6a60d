// The host's part, in short: a page derived from CommonPage holding three ribbons, a message
// handler of its own, and the first calls the host makes. Runs on Windows with .NET Framework 4.8.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Inventor.InvAIRLookContent;
using Autodesk.Inventor.InvIPC;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace RibbonPageExample
{
    /// <summary>
    /// The host's page: three ribbons, one a working environment, the first one visible.
    /// </summary>
    public class ExamplePage : CommonPage
    {
        private readonly MultipleRibbonsPanel m_ribbonPanel = new MultipleRibbonsPanel();

        public ExamplePage(IRibbonMessages ribbonMessages)
            : base(ribbonMessages, 1, (int)RibbonAppearance.Flow, 1)
        {
            m_ribbonPanel.Children.Add(CreateRibbon("Part", Visibility.Visible, ("PartSketchCmd", "Sketch"), ("PartExtrudeCmd", "Extrude")));
            m_ribbonPanel.Children.Add(CreateRibbon("Assembly", Visibility.Collapsed, ("AssemblyPlaceCmd", "Place")));
            m_ribbonPanel.Children.Add(CreateRibbon("Drawing", Visibility.Collapsed, ("DrawingBaseViewCmd", "Base View")));
            Child = m_ribbonPanel;
        }

        protected override MultipleRibbonsPanel GetRibbonPanel()
        {
            return m_ribbonPanel;
        }

        protected override string[] GetOEMRibbonNames()
        {
            return new string[0];
        }

        protected override IntPtr[] GetOEMRibbonXamlDataPtrs()
        {
            return new IntPtr[0];
        }

        protected override int[] GetOEMRibbonXamlDataLengths()
        {
            return new int[0];
        }

        /// <summary>
        /// A ribbon with one tab holding one panel of buttons.
        /// </summary>
        private static InvFlowRibbonControl CreateRibbon(string id, Visibility visibility, params (string Id, string Text)[] commands)
        {
            FlowRibbonPanelSource source = new FlowRibbonPanelSource { Id = "id_Panel" + id, Title = "Create" };
            foreach ((string Id, string Text) command in commands)
            {
                source.Items.Add(new RibbonButton { Id = command.Id, Text = command.Text });
            }

            InvFlowRibbonTab tab = new InvFlowRibbonTab { Id = "id_Tab" + id, Title = id, IsActive = true };
            tab.Panels.Add(new InvFlowRibbonPanel { Source = source });

            InvFlowRibbonControl ribbon = new InvFlowRibbonControl { Id = id, VisibleName = id, Visibility = visibility };
            ribbon.Tabs.Add(tab);
            return ribbon;
        }
    }

    /// <summary>
    /// The host's native side, as the page reaches it: it answers from what it was given and
    /// writes what it is asked to do.
    /// </summary>
    public class ExampleMessages : IRibbonMessages
    {
        private readonly string m_version;
        private readonly HashSet<int> m_debugTypes;

        public ExampleMessages(string version, IEnumerable<int> debugTypes)
        {
            m_version = version;
            m_debugTypes = new HashSet<int>(debugTypes);
        }

        public void GetInventorVersion(ref string version)
        {
            version = m_version;
        }

        public bool IsDebugTypeEnabled(int debugType)
        {
            return m_debugTypes.Contains(debugType);
        }

        /// <summary>
        /// Docks the ribbon where the page asks; the positions share their values with RibbonDock.
        /// </summary>
        public void RequestDockRibbon(int position)
        {
            CommonPage.Instance.DockPosition = position;
        }

        public void SetDebugToolTips(bool bEnable)
        {
            Console.WriteLine("Debug tooltips: " + bEnable);
        }

        public void ReloadIBLEnvironments()
        {
            Console.WriteLine("Reload IBL environments");
        }

        public void ExecuteCommand(string commandName)
        {
            Console.WriteLine("Execute: " + commandName);
        }

        public void TerminateActiveCommand()
        {
            Console.WriteLine("Terminate the active command");
        }

        public void DisableRibbonWindows()
        {
            Console.WriteLine("Disable the ribbon windows");
        }

        public void OnRibbonUpdated()
        {
            Console.WriteLine("Ribbon updated");
        }
    }

    public static class Program
    {
        /// <summary>
        /// Starts the page in a window. The argument --debug-tab turns debug type 2 on, which adds
        /// the debug tab.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application application = new Application();

            string version = typeof(Program).Assembly.GetName().Version.ToString();
            ExampleMessages messages = new ExampleMessages(version, args.Contains("--debug-tab") ? new[] { 2 } : new int[0]);
            ExamplePage page = new ExamplePage(messages);

            // The application's frame creates the InfoCenter toolbar once the page's static set-up
            // listens for it; the set-up then hides two of its buttons and wires the Exchange
            // button and the licensing slot.
            InfoToolbar toolbar = new InfoToolbar();
            ComponentManager.InfoCenterToolBar = toolbar;

            DockPanel content = new DockPanel();
            DockPanel.SetDock(toolbar, Dock.Top);
            content.Children.Add(toolbar);
            content.Children.Add(page);
            Window window = new Window { Title = "Ribbon page example", Width = 800, Height = 200, Content = content };

            // The customization puts the Extrude command on the Part ribbon's Quick Access Toolbar.
            page.InitializeRibbonContent("<RibbonCustomization Version=\"" + version + "\"><QAT Ribbon=\"Part\"><Item Id=\"PartExtrudeCmd\"/></QAT></RibbonCustomization>");
            CommonPage.OnApplicationIsReady();
            page.SwitchRibbon("Assembly");

            application.Run(window);
        }
    }
}
