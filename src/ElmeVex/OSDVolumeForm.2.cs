/*
 * Shows the volume popup. The constructor makes the form, bar and clear colour fully transparent
 * (alpha 0). Each update copies volume and mute state from FormEnterChannel into the bar and mute
 * button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;
using ElmeVex.Win;
using ElmeVex.Win.Option;
using DaldeRix.Design;
using ElmeVex.Win.Option.Volume;

namespace ElmeVex
{
	public partial class OSDVolumeForm : SkinForm2
	{
		public OSDVolumeForm()
		{

			InitializeComponent();

			Color background = Color.FromArgb(0, this.BackColor);
			this.BackColor = background;
			this.VolumeProgressBar.BackColor = background;
			this.ClearColor = background;
		}
		
        private void OSDVolumeForm_Load(object sender, EventArgs e)
        {
            UpdateImformation();
        }

        public override void UpdateImformation()
        {
            int volume = 0;
            bool muted = false;
            // If the query returns false, both controls keep their previous values.
            if (FormEnterChannel.GetVolumeStatus(ref volume, ref muted) == true)
            {
                MuteImage.Checked = muted;
                VolumeProgressBar.Value = volume;
            }

            base.UpdateImformation();
        }

    }
}
