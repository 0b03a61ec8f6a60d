using Autodesk.Inventor.InvIPC;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// The type of CommonPage.SysIconColorChanged.
    /// </summary>
    public delegate void delegate_SysIconColorChanged();

    /// <summary>
    /// The page's way to the host: the IRibbonMessages that the host handed to CommonPage.
    /// </summary>
    public static class ContentUtil
    {
        /// <summary>
        /// The message handler that the host gave CommonPage.
        /// </summary>
        public static IRibbonMessages RibbonMessageHandler
        {
            get { return CommonPage.RibbonMessageHandler; }
        }

        /// <summary>
        /// The host's command side: it runs and ends commands and hears of ribbon changes.
        /// </summary>
        public static IRibbonMessages RibbonTerm
        {
            get { return CommonPage.RibbonMessageHandler; }
        }
    }
}
