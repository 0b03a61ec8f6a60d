// Stand-in for the host's UI model theme manager (Autodesk.UIModel): it keeps the current colour
// theme, which the host's other windows are drawn with.
namespace Autodesk.UIModel
{
    public enum UIModelColorThemeType { Dark, Light }

    public class UIMThemeManager
    {
        public static UIMThemeManager Instance { get; } = new UIMThemeManager();

        public UIModelColorThemeType CurrentTheme { get; private set; }

        public void SetCurrentTheme(UIModelColorThemeType theme)
        {
            CurrentTheme = theme;
        }
    }
}
