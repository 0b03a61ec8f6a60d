// Stand-in for the application's look resources (Autodesk.Inventor.InvAIRLookResources): its
// themes and their brushes, the theme manager, and its resource overrides; and for its utilities
// (Autodesk.Inventor.Util). The host's resource files are not here: the brushes keep what is set.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Internal.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum InvThemeType { Dark, Light }

    /// <summary>
    /// The application's ribbon themes, by key.
    /// </summary>
    public static class Module
    {
        public static ResourceDictionary InvThemes { get; } = new ResourceDictionary
        {
            { "_InvLightTheme", new Theme() },
            { "_InvDarkBlueTheme", new Theme() }
        };
    }

    public static class ResourceModules
    {
        /// <summary>
        /// Puts the application's styles over the framework's; the styles are the host's.
        /// </summary>
        public static void OverrideFlowResources()
        {
        }
    }

    public class InvThemeManager
    {
        public static InvThemeManager Instance { get; } = new InvThemeManager();

        public InvThemeType CurrentThemeType { get; private set; } = InvThemeType.Light;

        public void SetCurrentTheme(InvThemeType theme)
        {
            CurrentThemeType = theme;
        }

        /// <summary>
        /// The folder of the current theme's images, or of the light theme's when bForceLight.
        /// </summary>
        public string GetThemeImagePath(bool bForceLight)
        {
            InvThemeType theme = bForceLight ? InvThemeType.Light : CurrentThemeType;
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", theme.ToString()) + "/";
        }
    }

    /// <summary>
    /// The brushes of one theme; Current is the one of the theme manager's current theme.
    /// </summary>
    public class InvTheme
    {
        private static readonly InvTheme s_dark = new InvTheme();
        private static readonly InvTheme s_light = new InvTheme();

        public static InvTheme Current
        {
            get { return InvThemeManager.Instance.CurrentThemeType == InvThemeType.Dark ? s_dark : s_light; }
        }

        public Brush ApplicationMenuArrowColor { get; set; }
        public Brush ApplicationMenuBackgroundColor { get; set; }
        public Brush ApplicationMenuBorderColor { get; set; }
        public Brush ApplicationMenuButtonBackgroundColor { get; set; }
        public Brush ApplicationMenuButtonBackgroundPressedColor { get; set; }
        public Brush ApplicationMenuButtonBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuButtonBorderColor { get; set; }
        public Brush ApplicationMenuButtonBorderPressedColor { get; set; }
        public Brush ApplicationMenuButtonBorderRollOverColor { get; set; }
        public Brush ApplicationMenuButtonForegroundColor { get; set; }
        public Brush ApplicationMenuDocumentBackgroundColor { get; set; }
        public Brush ApplicationMenuDocumentBorderColor { get; set; }
        public Brush ApplicationMenuDocumentGroupArrowColor { get; set; }
        public Brush ApplicationMenuDocumentGroupArrowPressedColor { get; set; }
        public Brush ApplicationMenuDocumentGroupArrowRollOverColor { get; set; }
        public Brush ApplicationMenuDocumentGroupBackgroundPressedColor { get; set; }
        public Brush ApplicationMenuDocumentGroupBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuDocumentGroupBorderPressedColor { get; set; }
        public Brush ApplicationMenuDocumentGroupBorderRollOverColor { get; set; }
        public Brush ApplicationMenuDocumentGroupForegroundColor { get; set; }
        public Brush ApplicationMenuDocumentGroupSeparatorColor { get; set; }
        public Brush ApplicationMenuDocumentItemBackgroundSelectedColor { get; set; }
        public Brush ApplicationMenuDocumentItemBorderSelectedColor { get; set; }
        public Brush ApplicationMenuDropDownBackgroundColor { get; set; }
        public Brush ApplicationMenuDropDownBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuDropDownBackgroundSelectedColor { get; set; }
        public Brush ApplicationMenuDropDownBorderColor { get; set; }
        public Brush ApplicationMenuDropDownBorderRollOverColor { get; set; }
        public Brush ApplicationMenuDropDownBorderSelectedColor { get; set; }
        public Brush ApplicationMenuDropDownCheckmarkColor { get; set; }
        public Brush ApplicationMenuForegroundColor { get; set; }
        public Brush ApplicationMenuInactiveForegroundColor { get; set; }
        public Brush ApplicationMenuItemBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuItemBackgroundSelectedColor { get; set; }
        public Brush ApplicationMenuItemBorderSelectedColor { get; set; }
        public Brush ApplicationMenuMainButtonBackgroundColor { get; set; }
        public Brush ApplicationMenuMainButtonBackgroundFocusedColor { get; set; }
        public Brush ApplicationMenuMainButtonBackgroundPressedColor { get; set; }
        public Brush ApplicationMenuMainButtonBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuMainButtonBorderColor { get; set; }
        public Brush ApplicationMenuMainButtonBorderFocusedColor { get; set; }
        public Brush ApplicationMenuMainButtonBorderPressedColor { get; set; }
        public Brush ApplicationMenuMainButtonBorderRollOverColor { get; set; }
        public Brush ApplicationMenuMainSeparatorColor { get; set; }
        public Brush ApplicationMenuNLevelBackgroundColor { get; set; }
        public Brush ApplicationMenuNLevelBorderColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundCheckedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundCheckedPressedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundCheckedRollOverColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundPressedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderCheckedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderCheckedPressedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderCheckedRollOverColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderPressedColor { get; set; }
        public Brush ApplicationMenuRadioButtonBorderRollOverColor { get; set; }
        public Brush ApplicationMenuScrollButtonBackgroundColor { get; set; }
        public Brush ApplicationMenuScrollButtonBackgroundRollOverColor { get; set; }
        public Brush ApplicationMenuScrollButtonBorderColor { get; set; }
        public Brush ApplicationMenuScrollButtonBorderRollOverColor { get; set; }
        public Brush ApplicationMenuSearchBackgroundcolor { get; set; }
        public Brush ApplicationMenuSearchBorderColor { get; set; }
        public Brush ApplicationMenuSearchEmptyBackgroundColor { get; set; }
        public Brush ApplicationMenuSearchGroupForegroundColor { get; set; }
        public Brush ApplicationMenuSearchGroupSeparatorColor { get; set; }
        public Brush ApplicationMenuSearchItemBackgroundSelectedColor { get; set; }
        public Brush ApplicationMenuSearchItemBorderSelectedColor { get; set; }
        public Brush ApplicationMenuSearchLocationForegroundColor { get; set; }
        public Brush ApplicationMenuSearchMatchBackgroundColor { get; set; }
        public Brush ApplicationMenuSecondLevelBackgroundColor { get; set; }
        public Brush ApplicationMenuSecondLevelBorderColor { get; set; }
        public Brush ApplicationMenuSecondLevelTitleForegroundColor { get; set; }
        public Brush ApplicationMenuSecondLevelTitleSeparatorColor { get; set; }
        public Brush ApplicationMenuTextBoxBackgroundColor { get; set; }
        public Brush ApplicationMenuTextBoxBorderColor { get; set; }
        public Brush ApplicationMenuTextBoxBorderFocusedColor { get; set; }
        public Brush ApplicationMenuTextBoxBorderRollOverColor { get; set; }
        public Brush ApplicationMenuTextBoxButtonBackgroundColor { get; set; }
        public Brush ApplicationMenuTextBoxButtonBackgroundPressedColor { get; set; }
        public Brush ApplicationMenuTextBoxButtonBackgroundRollOverColor { get; set; }
        public Brush InfoCenter_LoginBoxForeground { get; set; }
        public Brush MainTab_InnerBorder { get; set; }
        public Brush MainTab_OuterBorder { get; set; }
        public Brush MainTab_PanelBackground { get; set; }
        public Brush MainTab_PanelBorder { get; set; }
        public Brush MainTab_PanelContentBackground { get; set; }
        public Brush MainTab_PanelSeparator { get; set; }
        public Brush MainTab_PanelTitleBackground { get; set; }
        public Brush MainTab_RolloverTabHeaderBackground { get; set; }
        public Brush MainTab_RolloverTabHeaderBorder { get; set; }
        public Brush MainTab_RolloverTabHeaderForeground { get; set; }
        public Brush MainTab_SelectedTabHeaderBackground { get; set; }
        public Brush MainTab_SelectedTabHeaderForeground { get; set; }
        public Brush MainTab_SlideoutPanelSeparatorBrush { get; set; }
        public Brush MainTab_TabHeaderBackground { get; set; }
        public Brush MainTab_TabHeaderForeground { get; set; }
        public Brush PanelBarBackground { get; set; }
        public Brush QAT_ActiveBrush { get; set; }
        public Brush QAT_ComboBoxArrowBrush { get; set; }
        public Brush QAT_ComboBoxBackgroundBrush { get; set; }
        public Brush QAT_ComboBoxBorderBrush { get; set; }
        public Brush QAT_DropDownArrowBrush { get; set; }
        public Brush QAT_InactiveBrush { get; set; }
        public Brush QAT_PressedButtonBackground { get; set; }
        public Brush QAT_PressedButtonBorder { get; set; }
        public Brush QAT_RollOverButtonBackground { get; set; }
        public Brush QAT_RollOverButtonBorder { get; set; }
        public Brush QAT_TextForeground { get; set; }
        public Brush RibbonItem_ActiveButtonBackground { get; set; }
        public Brush RibbonItem_ActiveButtonBorder { get; set; }
        public Brush RibbonItem_PressedButtonBackground { get; set; }
        public Brush RibbonItem_PressedButtonBorder { get; set; }
        public Brush RibbonItem_RollOverButtonBackground { get; set; }
        public Brush RibbonItem_RollOverButtonBorder { get; set; }
        public Brush TabBarBackground { get; set; }
        public Brush TabBarBorder { get; set; }
    }
}

namespace Autodesk.Inventor.Util
{
    public static class InvUtil
    {
        /// <summary>
        /// The name of the host program.
        /// </summary>
        public static string GetProductNameWithEdition()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
        }

        /// <summary>
        /// The release of the host program: the major part of its version.
        /// </summary>
        public static string GetProductReleaseYear()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.Major.ToString();
        }

        /// <summary>
        /// A native icon handle made from the bitmap.
        /// </summary>
        public static IntPtr GetHIconFromBitmapSource(BitmapSource source)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));

            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Position = 0;
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream))
                {
                    return bitmap.GetHicon();
                }
            }
        }
    }

    public static class UIUtil
    {
        /// <summary>
        /// Whether the monitors have different DPI. The stand-in sees one DPI for all.
        /// </summary>
        public static bool IsMultipleDPI()
        {
            return false;
        }
    }

    public static class AssertUtil
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
