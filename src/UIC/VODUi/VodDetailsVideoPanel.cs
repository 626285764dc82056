/*
 * Declares a BaseVideoPanel subclass whose constructor and two overrides add no behaviour of their
 * own.
 */
#region

using UIC.UIManager;

#endregion

namespace UIC.VODUi
{
    internal class VodDetailsVideoPanel : BaseVideoPanel
    {
        public VodDetailsVideoPanel()
            : base()
        {
        }

        /// <summary>
        /// Neither this override nor the one below calls base, so any base implementation is
        /// skipped.
        /// </summary>
        public override void AfterCreatePanel()
        {
        }
        public override void OnBeforeDestoryView()
        {
        }
    }
}
