/*
 * Places a row of square, flat skin buttons on a panel, left to right, for record, pause and
 * favorite, each click running its action through ActionsManager. With the defaults, ButtonDiv is
 * 20/4 = 5 and ButtonsPanelWidth is 3*20 + 5*2 = 70.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex.Improvers;
using UIC.Actions;
using DaldeRix.Skins;

namespace ElmeVex.VideoPanels.Radio
{
  class RadioPanelButtons
  {
    static public int ButtonWidth = 20;
    /// <summary>
    /// Set once from the initial ButtonWidth; changing ButtonWidth later does not update ButtonDiv.
    /// </summary>
    static public int ButtonDiv = ButtonWidth / 4;
    static public int ButtonCount = 3;
    static public int ButtonsPanelWidth { get {return ButtonCount*ButtonWidth + ButtonDiv*(ButtonCount - 1);}}

    public SkinButton RecordButton{get; set;}
    public SkinButton FavButton{get; set;}
    public SkinButton PauseButton{get; set;}

    public void Init(Panel panel, int left, int top)
    {
      RecordButton = InitButton(panel, 0, left, top, "control_record");
      RecordButton.Click += (s, e) => ActionsManager._m.Execute(EAction.SwitchRecord);

      PauseButton = InitButton(panel, 1, left, top, "control_pause");
      PauseButton.Click += (s, e) => ActionsManager._m.Execute(EAction.TogglePause);

      PauseButton = InitButton(panel, 2, left, top, "list_favorite");
      PauseButton.Click += (s, e) => ActionsManager._m.Execute(EAction.FavoriteStateSwitch);
    }

    public SkinButton InitButton(Panel panel, int index, int baseLeft, int top, string imgID)
    {
      SkinButton result = new SkinButton();
      result.FlatAppearance.BorderSize = 0;
      result.FlatStyle = FlatStyle.Flat;
      result.UseVisualStyleBackColor = true;

      // Index 2 at baseLeft 100 gives 100 + 2*20 + 2*5 = 150.
      int curLeft = baseLeft + index*ButtonWidth + Math.Max(0, index*ButtonDiv);

      result.Bounds = new Rectangle(curLeft, top, ButtonWidth, ButtonWidth);
      // Anchored top-right, so the buttons keep their distance from the panel's right edge when it
      // resizes.
      result.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      result.TabIndex = index;
      // The image is loaded at the button's own size, so the icon fills the square button.
      result.Image = NoSkinImproverBase.LoadInvertAndResizeBitmap(imgID, ButtonWidth, ButtonWidth, true);
      panel.Controls.Add(result);
      return result;
    }
  }
}
