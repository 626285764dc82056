namespace ElmeVex.Improvers
{
    partial class XSkinFileImprover
    {
        /// <summary>
        /// The sound buttons' images are centred on the middle line of the volume track bar.
        /// </summary>
        private static void AlignSoundControlsCore(MainForm f)
        {
            if (f == null || f.VolumeTrackBar == null) return;
            int panelH = f.SoundControlPanel.ClientSize.Height;
            int target = f.VolumeTrackBar.Top + f.VolumeTrackBar.Height / 2;
            AlignButtonImageToTarget(f.MuteButton, target, panelH);
            AlignButtonImageToTarget(f.ChangeAudioTrackButton, target, panelH);
            AlignButtonImageToTarget(f.EqualizerskinButton, target, panelH);
        }
    }
}
