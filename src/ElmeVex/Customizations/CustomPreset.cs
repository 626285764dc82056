/*
 * Base preset whose virtual hooks do nothing; subclasses override GetFlag, AfterSkin,
 * OnBackgroundRecordPanel and UpdateAppCaption.
 */
namespace ElmeVex.Customizations
{
    internal class CustomPreset
    {
        /// <summary>
        /// Returning false leaves result untouched and reports the flag as unhandled.
        /// </summary>
        public virtual bool GetFlag(Customization.EFlags name_id,bool def, ref bool result)
        {
            return false;
        }


        public virtual void AfterSkin()
        {
           
        }

        public virtual void OnBackgroundRecordPanel(VideoPanels.BackGroundChannelStatePanel mainpanel)
        {
           
        
        }

        public virtual void UpdateAppCaption(ref string caption)
        {
            
        }
    }
}
