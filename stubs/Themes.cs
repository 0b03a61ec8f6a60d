// Stand-in for the host's themes and tree helpers (Autodesk.Internal.Windows): a theme is the
// set of brushes and images the ribbon, the toolbars and the application menu are drawn with. The
// host's framework draws with them; here they keep what is set.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Internal.Windows
{
    public class Theme
    {
        public RibbonTheme Ribbon { get; } = new RibbonTheme();
        public ToolbarItemTheme ToolbarItem { get; } = new ToolbarItemTheme();
        public ApplicationMenuTheme ApplicationMenu { get; } = new ApplicationMenuTheme();
    }

    /// <summary>
    /// The framework's built-in themes.
    /// </summary>
    public static class Themes
    {
        /// <summary>
        /// Dark and Light are two separate but identical objects: every brush and image in them
        /// starts null until code sets it. The host's built-in dark and light themes come with
        /// their own, different colours.
        /// </summary>
        public static Theme Dark { get; } = new Theme();
        public static Theme Light { get; } = new Theme();
    }

    public class RibbonTheme
    {
        public RibbonItemStyle ItemStyle { get; } = new RibbonItemStyle();
        public RibbonTabTheme MainTab { get; } = new RibbonTabTheme();
        public Brush PanelBarBackground { get; set; }
        public Brush TabBarBackground { get; set; }
        public Brush TabBarBorder { get; set; }
        public Brush TabOverflowArrowIdleBrush { get; set; }
    }

    public class ToolbarItemTheme
    {
        public QuickAccessToolBarItemStyle QuickAccessToolBarItemStyle { get; } = new QuickAccessToolBarItemStyle();
    }

    public class RibbonItemStyle
    {
        public Brush ActiveButtonBackgroundBrush { get; set; }
        public Brush ActiveButtonBorderBrush { get; set; }
        public Brush ComboBoxBackgroundBrush { get; set; }
        public Brush DisabledTextForeground { get; set; }
        public Brush GalleryBackgroundFillBrush { get; set; }
        public Brush PressedButtonBackgroundBrush { get; set; }
        public Brush PressedButtonBorderBrush { get; set; }
        public Brush RollOverButtonBackgroundBrush { get; set; }
        public Brush RollOverButtonBorderBrush { get; set; }
        public Brush RollOverListButtonBackgroundBrush { get; set; }
        public Brush SeparatorBrush { get; set; }
        public Brush StandardButtonBackground { get; set; }
        public Brush StandardButtonBorderBrush { get; set; }
        public Brush StandardButtonWithTextBorderBrush { get; set; }
        public Brush TextForeground { get; set; }
    }

    public class RibbonTabTheme
    {
        public Brush InnerBorder { get; set; }
        public Brush OuterBorder { get; set; }
        public Brush PanelBackground { get; set; }
        public Brush PanelBackgroundVerticalLeft { get; set; }
        public Brush PanelBackgroundVerticalRight { get; set; }
        public Brush PanelBorder { get; set; }
        public Brush PanelContentBackground { get; set; }
        public Brush PanelSeparatorBrush { get; set; }
        public Brush PanelTitleBackground { get; set; }
        public Brush PanelTitleBorderBrushVertical { get; set; }
        public Brush RolloverTabHeaderBackground { get; set; }
        public Brush RolloverTabHeaderBorder { get; set; }
        public Brush RolloverTabHeaderForeground { get; set; }
        public Brush SelectedTabHeaderBackground { get; set; }
        public Brush SelectedTabHeaderForeground { get; set; }
        public Brush SlideoutPanelSeparatorColor { get; set; }
        public Brush TabHeaderBackground { get; set; }
        public Brush TabHeaderForeground { get; set; }
    }

    public class QuickAccessToolBarItemStyle
    {
        public Brush ArrowBrush { get; set; }
        public Brush ComboBoxArrowBrush { get; set; }
        public Brush ComboBoxBackgroundBrush { get; set; }
        public Brush ComboBoxBorderBrush { get; set; }
        public Brush LoginTextForeground { get; set; }
        public Brush PressedButtonBackgroundBrush { get; set; }
        public Brush PressedButtonBorderBrush { get; set; }
        public Brush RollOverButtonBackgroundBrush { get; set; }
        public Brush RollOverButtonBorderBrush { get; set; }
        public Brush TextForeground { get; set; }
    }

    public class ApplicationMenuTheme
    {
        public Brush Arrow { get; set; }
        public Brush Background { get; set; }
        public Brush Border { get; set; }
        public Brush ButtonBackground { get; set; }
        public Brush ButtonBackgroundPressed { get; set; }
        public Brush ButtonBackgroundRollOver { get; set; }
        public Brush ButtonBorder { get; set; }
        public Brush ButtonBorderPressed { get; set; }
        public Brush ButtonBorderRollOver { get; set; }
        public Brush ButtonForeground { get; set; }
        public Brush DocumentBackground { get; set; }
        public Brush DocumentBorder { get; set; }
        public Brush DocumentGroupArrow { get; set; }
        public Brush DocumentGroupArrowPressed { get; set; }
        public Brush DocumentGroupArrowRollOver { get; set; }
        public Brush DocumentGroupBackgroundPressed { get; set; }
        public Brush DocumentGroupBackgroundRollOver { get; set; }
        public Brush DocumentGroupBorderPressed { get; set; }
        public Brush DocumentGroupBorderRollOver { get; set; }
        public Brush DocumentGroupForeground { get; set; }
        public Brush DocumentGroupSeparator { get; set; }
        public Brush DocumentItemBackgroundSelected { get; set; }
        public Brush DocumentItemBorderSelected { get; set; }
        public Brush DropDownBackground { get; set; }
        public Brush DropDownBackgroundRollOver { get; set; }
        public Brush DropDownBackgroundSelected { get; set; }
        public Brush DropDownBorder { get; set; }
        public Brush DropDownBorderRollOver { get; set; }
        public Brush DropDownBorderSelected { get; set; }
        public Brush DropDownCheckmark { get; set; }
        public Brush Foreground { get; set; }
        public Brush InactiveForeground { get; set; }
        public Brush ItemBackgroundRollOver { get; set; }
        public Brush ItemBackgroundSelected { get; set; }
        public Brush ItemBorderSelected { get; set; }
        public Brush MainButtonBackground { get; set; }
        public Brush MainButtonBackgroundFocused { get; set; }
        public Brush MainButtonBackgroundPressed { get; set; }
        public Brush MainButtonBackgroundRollOver { get; set; }
        public Brush MainButtonBorder { get; set; }
        public Brush MainButtonBorderFocused { get; set; }
        public Brush MainButtonBorderPressed { get; set; }
        public Brush MainButtonBorderRollOver { get; set; }
        public Brush MainSeparator { get; set; }
        public Brush NLevelBackground { get; set; }
        public Brush NLevelBorder { get; set; }
        public ImageSource OpenDocumentImage { get; set; }
        public ImageSource PinnedImage { get; set; }
        public Brush RadioButtonBackground { get; set; }
        public Brush RadioButtonBackgroundChecked { get; set; }
        public Brush RadioButtonBackgroundCheckedPressed { get; set; }
        public Brush RadioButtonBackgroundCheckedRollOver { get; set; }
        public Brush RadioButtonBackgroundPressed { get; set; }
        public Brush RadioButtonBackgroundRollOver { get; set; }
        public Brush RadioButtonBorder { get; set; }
        public Brush RadioButtonBorderChecked { get; set; }
        public Brush RadioButtonBorderCheckedPressed { get; set; }
        public Brush RadioButtonBorderCheckedRollOver { get; set; }
        public Brush RadioButtonBorderPressed { get; set; }
        public Brush RadioButtonBorderRollOver { get; set; }
        public ImageSource RecentDocumentImage { get; set; }
        public Brush ScrollButtonBackground { get; set; }
        public Brush ScrollButtonBackgroundRollOver { get; set; }
        public Brush ScrollButtonBorder { get; set; }
        public Brush ScrollButtonBorderRollOver { get; set; }
        public Brush SearchBackground { get; set; }
        public Brush SearchBorder { get; set; }
        public Brush SearchEmptyBackground { get; set; }
        public Brush SearchGroupForeground { get; set; }
        public Brush SearchGroupSeparator { get; set; }
        public Brush SearchItemBackgroundSelected { get; set; }
        public Brush SearchItemBorderSelected { get; set; }
        public Brush SearchLocationForeground { get; set; }
        public Brush SearchMatchBackground { get; set; }
        public Brush SecondLevelBackground { get; set; }
        public Brush SecondLevelBorder { get; set; }
        public Brush SecondLevelTitleForeground { get; set; }
        public Brush SecondLevelTitleSeparator { get; set; }
        public Brush TextBoxBackground { get; set; }
        public Brush TextBoxBorder { get; set; }
        public Brush TextBoxBorderFocused { get; set; }
        public Brush TextBoxBorderRollOver { get; set; }
        public Brush TextBoxButtonBackground { get; set; }
        public Brush TextBoxButtonBackgroundPressed { get; set; }
        public Brush TextBoxButtonBackgroundRollOver { get; set; }
        public ImageSource UnpinnedImage { get; set; }
        public ImageSource ViewImage { get; set; }
    }

    /// <summary>
    /// Searches of the logical tree, and the one native call the page needs.
    /// </summary>
    public static class AcUtil
    {
        /// <summary>
        /// The first element under parent whose DataContext is a ribbon item with this id.
        /// </summary>
        public static DependencyObject FindChildById(DependencyObject parent, string id)
        {
            if (parent == null)
            {
                return null;
            }

            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                FrameworkElement element = child as FrameworkElement;
                if (element != null && element.DataContext is Autodesk.Windows.RibbonItem item && item.Id == id)
                {
                    return element;
                }

                DependencyObject found = child is DependencyObject dependencyObject ? FindChildById(dependencyObject, id) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first element under parent of the given type.
        /// </summary>
        public static DependencyObject FindChildByType(DependencyObject parent, Type type)
        {
            if (parent == null)
            {
                return null;
            }

            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (type.IsInstanceOfType(child))
                {
                    return (DependencyObject)child;
                }

                DependencyObject found = child is DependencyObject dependencyObject ? FindChildByType(dependencyObject, type) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static bool DestroyWindow(IntPtr hWnd)
        {
            return NativeDestroyWindow(hWnd);
        }

        [DllImport("user32.dll", EntryPoint = "DestroyWindow", SetLastError = true)]
        private static extern bool NativeDestroyWindow(IntPtr hWnd);
    }
}
