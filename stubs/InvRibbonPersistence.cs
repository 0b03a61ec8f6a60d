// Stand-in for the application's ribbon persistence and customize dialog
// (Autodesk.Inventor.InvRibbonUIResources): the customization document, the loading of a ribbon's
// built-in content with the customization on top, and the dialog's calls. The host's ribbon files
// and dialog are not here: a ribbon's built-in content is what it held at its first load, and the
// customization document keeps each tab's visibility and each Quick Access Toolbar's items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public class InvRibbonPersistMgr
    {
        public static readonly InvRibbonPersistMgr x = new InvRibbonPersistMgr();

        // The built-in visibility of each tab, by ribbon, as it was at the ribbon's first load.
        private readonly Dictionary<InvFlowRibbonControl, Dictionary<RibbonTab, bool>> m_defaults = new Dictionary<InvFlowRibbonControl, Dictionary<RibbonTab, bool>>();
        private XmlDocument m_document = null;

        /// <summary>
        /// Puts every ribbon's tabs back to their built-in visibility.
        /// </summary>
        public void ClearRibbonCustomization()
        {
            foreach (Dictionary<RibbonTab, bool> tabs in m_defaults.Values)
            {
                foreach (KeyValuePair<RibbonTab, bool> tab in tabs)
                {
                    tab.Key.IsVisible = tab.Value;
                }
            }
        }

        /// <summary>
        /// Applies the customization's tab visibility to the ribbons it names.
        /// </summary>
        public void InitializeRibbonCustomization(XmlDocument customizeXml, InvFlowRibbonControl[] ribbons)
        {
            foreach (InvFlowRibbonControl ribbon in ribbons)
            {
                if (!m_defaults.ContainsKey(ribbon))
                {
                    m_defaults.Add(ribbon, ribbon.Tabs.ToDictionary(tab => tab, tab => tab.IsVisible));
                }

                XmlElement ribbonElement = FindElement(customizeXml, "Ribbon", ribbon.Id);
                if (ribbonElement == null)
                {
                    continue;
                }

                foreach (XmlElement tabElement in ribbonElement.ChildNodes.OfType<XmlElement>())
                {
                    RibbonTab tab = ribbon.FindTab(tabElement.GetAttribute("Id"));
                    if (tab != null)
                    {
                        tab.IsVisible = XmlConvert.ToBoolean(tabElement.GetAttribute("IsVisible"));
                    }
                }
            }
        }

        public void CreateXmlDocument(string version)
        {
            m_document = new XmlDocument();
            XmlElement root = m_document.CreateElement("RibbonCustomization");
            root.SetAttribute("Version", version);
            m_document.AppendChild(root);
        }

        public void SaveQATState(QATSource qatSource, string ribbonId, QATPersistentSource persistentSource)
        {
            XmlElement qat = AddElement("QAT", "Ribbon", ribbonId);

            foreach (RibbonItem item in qatSource.Items)
            {
                XmlElement itemElement = m_document.CreateElement("Item");
                itemElement.SetAttribute("Id", item.Id);
                qat.AppendChild(itemElement);
            }
        }

        public void SaveRibbonCustomization(InvFlowRibbonControl ribbon, QATSource qatSource)
        {
            XmlElement ribbonElement = AddElement("Ribbon", "Id", ribbon.Id);

            foreach (RibbonTab tab in ribbon.Tabs)
            {
                XmlElement tabElement = m_document.CreateElement("Tab");
                tabElement.SetAttribute("Id", tab.Id);
                tabElement.SetAttribute("IsVisible", XmlConvert.ToString(tab.IsVisible));
                ribbonElement.AppendChild(tabElement);
            }
        }

        public string SaveXMLDocumentToXmlString()
        {
            return m_document != null ? m_document.OuterXml : string.Empty;
        }

        public void DestroyXmlDocument()
        {
            m_document = null;
        }

        private XmlElement AddElement(string name, string idAttribute, string id)
        {
            XmlElement element = m_document.CreateElement(name);
            element.SetAttribute(idAttribute, id);
            m_document.DocumentElement.AppendChild(element);
            return element;
        }

        private static XmlElement FindElement(XmlDocument document, string name, string id)
        {
            return document?.DocumentElement?.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == name && x.GetAttribute("Id") == id);
        }
    }

    public static class InvResourceUtilities
    {
        /// <summary>
        /// Loads the ribbon's built-in content and puts the customization on top. The built-in
        /// files and the OEM ribbons are the host's: the ribbon keeps the content the host gave it.
        /// </summary>
        public static void LoadRibbon(string fileName, InvFlowRibbonControl ribbon, XmlDocument customizeXml, string[] oemRibbonNames,
                                      IntPtr[] oemXamlDataPtrs, int[] oemXamlDataLengths)
        {
            InvRibbonPersistMgr.x.InitializeRibbonCustomization(customizeXml, new[] { ribbon });
        }
    }

    /// <summary>
    /// The Customize User Interface dialog. The dialog window is the host's; the stand-in imports
    /// and exports the customization.
    /// </summary>
    public static class RibbonCustomizeDlg
    {
        /// <summary>
        /// Opens the dialog's page, for targetTab when one is given; the window is the host's.
        /// </summary>
        public static void CreateCustomizationPage(IntPtr hWndParent, Size sizeDPI, RibbonTab targetTab)
        {
        }

        public static void DestroyCustomizationPage(IntPtr hWndParent)
        {
        }

        /// <summary>
        /// The stand-in's page applies nothing of its own: its imports apply at once.
        /// </summary>
        public static void CustomizationApply(IntPtr hWndParent)
        {
        }

        public static void CustomizationCancel(IntPtr hWndParent)
        {
        }

        public static void CustomizationResize(Size sizeDPI)
        {
        }

        /// <summary>
        /// The page shows the ribbons as they are, so there is nothing to refresh.
        /// </summary>
        public static void CustomizationUpdate()
        {
        }

        /// <summary>
        /// Applies the customization to every ribbon; false when it is not well-formed XML.
        /// </summary>
        public static bool CustomizationImport(IntPtr hWndParent, string xmlString)
        {
            XmlDocument document = new XmlDocument();

            try
            {
                document.LoadXml(xmlString);
            }
            catch (XmlException)
            {
                return false;
            }

            InvFlowRibbonControl[] ribbons = FlowRibbonControl.Ribbons().OfType<InvFlowRibbonControl>().ToArray();
            InvRibbonPersistMgr.x.InitializeRibbonCustomization(document, ribbons);

            foreach (InvFlowRibbonControl ribbon in ribbons)
            {
                QATUtil.UpdateQatSource(ribbon.Id, document);
            }
            return true;
        }

        /// <summary>
        /// The stand-in's customization has one version, so migrating it is importing it.
        /// </summary>
        public static bool CustomizationMigrate(string xmlString)
        {
            return CustomizationImport(IntPtr.Zero, xmlString);
        }

        public static string CustomizationExport(IntPtr hWndParent)
        {
            InvRibbonPersistMgr.x.CreateXmlDocument(string.Empty);

            foreach (InvFlowRibbonControl ribbon in FlowRibbonControl.Ribbons().OfType<InvFlowRibbonControl>())
            {
                QATSource qatSource = QATUtil.GetQatSource(ribbon.Id);
                InvRibbonPersistMgr.x.SaveQATState(qatSource, ribbon.Id, QATUtil.QATPersistentSource);
                InvRibbonPersistMgr.x.SaveRibbonCustomization(ribbon, qatSource);
            }

            string customization = InvRibbonPersistMgr.x.SaveXMLDocumentToXmlString();
            InvRibbonPersistMgr.x.DestroyXmlDocument();
            return customization;
        }
    }
}
