using System.Windows.Forms;
using ProgDvbNet.VOD;

namespace ElmeVex.VideoPanels
{
  /// <summary>
  /// Het onderdeel van de windowspanel dat de VOD films toont
  /// </summary>
  public class VodFilmPanel : DaldeRix.Skins.SkinUserControl
  {
    private ElmeVex.VOD.VodFilm Film;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label CaptionLabel1;

    /// <summary>
    /// Maak het object
    /// </summary>
    /// <param name="film">De film</param>
    public VodFilmPanel( VodFilm film )
    {
      // Roep eerst ingebakken code aan
      InitializeComponent();

      // The constructor reads Film.Caption straight away, so a null film throws here.
      Film = film;
      // Zet de caption van de film in het label
      CaptionLabel1.Text = Film.Caption;
    }

     // Start de film met dubbelklik
     private void VodFilmPanel_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
     {
       // Only the panel's own surface is wired to MouseDoubleClick, so a double-click that lands
       // on CaptionLabel1 goes to the label and does not start the film.
       Film.Open();
     }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      // Runs in both the disposing and finalizer paths, so the base control always frees its own
      // handle.
      base.Dispose( disposing );
    }

     // Ingebakken code ///////////////////////////////////////////////
    private void InitializeComponent()
    {
            this.CaptionLabel1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CaptionLabel1
            // 
            this.CaptionLabel1.AutoSize = true;
            this.CaptionLabel1.Location = new System.Drawing.Point(18, 27);
            this.CaptionLabel1.Name = "CaptionLabel1";
            this.CaptionLabel1.Size = new System.Drawing.Size(25, 13);
            this.CaptionLabel1.TabIndex = 0;
            this.CaptionLabel1.Text = "Film";
            // 
            // VodFilmPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.CaptionLabel1);
            this.Name = "VodFilmPanel";
            this.Size = new System.Drawing.Size(148, 148);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.VodFilmPanel_MouseDoubleClick);
            this.ResumeLayout(false);
            this.PerformLayout();

    }
  }
}
