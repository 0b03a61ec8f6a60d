// Stand-in for the host's UI model theme manager (Autodesk.UIModel): it gives the colour theme to
// the host's other windows, which are not here.
namespace Autodesk.UIModel
{
    public enum UIModelColorThemeType { Dark, Light }

    public class UIMThemeManager
    {
        public static UIMThemeManager Instance { get; } = new UIMThemeManager();

        /// <summary>
        /// The host's other windows take the theme; nothing here reads it back.
        /// </summary>
        public void SetCurrentTheme(UIModelColorThemeType theme)
        {
        }
    }
}
