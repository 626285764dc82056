/*
 * Holds one shared instance per not-modal window; each registers itself with the base class list
 * on construction, so the manager's broadcast, Escape and close-all loops reach it.
 */
namespace ElmeVex
{
    /// <summary>The program's not-modal windows.</summary>
    public static class NotModalForms
    {
        public static readonly NotModalFormBase Epg = new UiEpg.EpgFormNotModalForm();
        /// <summary>
        /// The scheduler window reuses the generic wrapper, configured by its left and right side
        /// modes.
        /// </summary>
        public static readonly NotModalFormBase Scheduler = new CD.UICWrapper.UicNotModalForm(UIC.LeftSide.ELeftSideMode.SchedulerCommandsMenu, UIC.RightSide.ERightSideMode.Scheduler);
        public static readonly NotModalFormBase Teletext = new NotModalForm<TeletextForm>();
        public static readonly NotModalFormBase TimeShiftBufferStatus = new NotModalForm<TimeShiftBufferStatusForm>();
        public static readonly NotModalFormBase FindChannel = new NotModalForm<FindChannelForm>();
    }
}
