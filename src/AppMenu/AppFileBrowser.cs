using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.AppMenu
{
    /// <summary>
    /// The document lists of the application menu.
    /// </summary>
    public enum DocumentListType
    {
        RecentDocumentsList,
        OpenDocumentsList
    }

    /// <summary>
    /// The application menu's file side: the New items, one a template, and its document lists.
    /// </summary>
    public static class AppFileBrowser
    {
        /// <summary>
        /// The New items, one button a template.
        /// </summary>
        public static RibbonItemCollection FileNewItems { get; private set; } = new RibbonItemCollection();

        /// <summary>
        /// Forgets the New items of an earlier load.
        /// </summary>
        public static void Initialize()
        {
            FileNewItems = new RibbonItemCollection();
        }

        /// <summary>
        /// Builds one button a template: its command, name, item type key and images.
        /// </summary>
        public static void InitializeFileNewItems(string[] strItemTypeKeys, string[] strNames, IntPtr[] smallImages, IntPtr[] images, string[] strInternalNames)
        {
            RibbonItemCollection items = new RibbonItemCollection();

            for (int i = 0; i < strInternalNames.Length; i++)
            {
                RibbonButton button = new RibbonButton();
                button.Id = strInternalNames[i];
                button.Text = strNames[i];
                button.Tag = strItemTypeKeys[i];
                button.Image = CreateImage(smallImages[i]);
                button.LargeImage = CreateImage(images[i]);
                InvFlowRibbonUtil.InitializeButton(button, false);
                items.Add(button);
            }

            FileNewItems = items;
        }

        /// <summary>
        /// Shows or hides one document list of the application menu.
        /// </summary>
        public static void UpdateAppMenuDocListControls(DocumentListType listType, bool bDisplay)
        {
            switch (listType)
            {
                case DocumentListType.RecentDocumentsList:
                    ComponentManager.ApplicationMenu.ShowRecentDocuments = bDisplay;
                    break;
                case DocumentListType.OpenDocumentsList:
                    ComponentManager.ApplicationMenu.ShowOpenDocuments = bDisplay;
                    break;
            }
        }

        private static BitmapSource CreateImage(IntPtr hBitmap)
        {
            if (hBitmap == IntPtr.Zero)
            {
                return null;
            }
            return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
