namespace Autodesk.Inventor.InvAIRLookContent.macro
{
    /// <summary>
    /// Utility for the macro commands of the ribbon; set up once, when the page type is first used.
    /// </summary>
    public class MacroCmdsUtil
    {
        private static readonly MacroCmdsUtil s_instance = new MacroCmdsUtil();
        private bool m_bInitialized = false;

        public static MacroCmdsUtil Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Sets the utility up; later calls do nothing.
        /// </summary>
        public void Initialize()
        {
            if (m_bInitialized)
            {
                return;
            }
            m_bInitialized = true;
        }
    }
}
