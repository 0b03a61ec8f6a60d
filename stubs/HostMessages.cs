// Stand-in for the native application's side (Autodesk.Inventor.InvIPC): the interface that the
// host implements and hands to the page, and the licensing service's interfaces. Interfaces only:
// the host hands in an IRibbonMessages, and an IClicUi or none.
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.Inventor.InvIPC
{
    /// <summary>
    /// The native application, as the page calls it.
    /// </summary>
    public interface IRibbonMessages
    {
        void GetInventorVersion(ref string version);
        bool IsDebugTypeEnabled(int debugType);
        void RequestDockRibbon(int position);
        void SetDebugToolTips(bool bEnable);
        void ReloadIBLEnvironments();
        void ExecuteCommand(string commandName);
        void TerminateActiveCommand();
        void DisableRibbonWindows();
        void OnRibbonUpdated();
    }

    public delegate void ClicUiDisplayHandler(object sender, IClicUiEventArgs e);

    /// <summary>
    /// The licensing service: it asks for its badge and menu items to be shown, and takes the
    /// user's actions back.
    /// </summary>
    public interface IClicUi
    {
        event ClicUiDisplayHandler ClicUiDisplay;
        void SendUiAction(byte[] action, int x, int y, int width, int height);
    }

    public interface IClicUiEventArgs
    {
        IClicFixedUi FixedUi { get; }
        IClicTemporalUi TemporalUi { get; }
    }

    public interface IClicFixedUi
    {
        IEnumerable<IClicMenuItem> MenuItems { get; }
    }

    public interface IClicMenuItem
    {
        string Text { get; }
        bool Enabled { get; }
        byte[] Action { get; }
    }

    public interface IClicTemporalUi
    {
        bool Display { get; }
        string Text { get; }
        string Badge { get; }
        byte[] Action { get; }
        IClicStyle Style { get; }
    }

    public interface IClicStyle
    {
        IClicStateStyle Normal { get; }
        IClicStateStyle Hover { get; }
        string FontFamily { get; }
        double FontSize { get; }
        bool FontBold { get; }
        bool FontItalic { get; }
    }

    public interface IClicStateStyle
    {
        Color BackgroundColor { get; }
        Color BorderColor { get; }
        Color FontColor { get; }
    }
}
