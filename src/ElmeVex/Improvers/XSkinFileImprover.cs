/*
 * Adjusts the main form around skin loading, going by the skin file's name without its extension,
 * in lower case. Before a skin loads, a fixed list of skins gets the default scale. Then, when the
 * current scale is above 100%, any skin whose serialized MainForm minimum size would not fit the
 * screen's working area is given a smaller scale that fits. After loading, the code fixes skin
 * button regions, the menu scale and colours, and per-skin fonts, and re-aligns the sound
 * controls. UpdateMainMenu stores the first main menu item as a template that both
 * AssignMenuItemProperties2 overloads copy from, so they depend on it having run first.
 */
using ElmeVex.MainFormParts;
using ElmeVex.Code;
using DaldeRix.Skins;
using DaldeRix.Skins.Common;
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml;
using ElmeVex.bc;
using IxroTor;
using UIC.PlatformDepended;

namespace ElmeVex.Improvers
{
    partial class XSkinFileImprover : ImproverBase
    {
        public override void UpdateBeforeLoadSkin(MainForm mainForm)
        {
            base.UpdateBeforeLoadSkin(mainForm);
            // The name is lower-cased so matching ignores case; an empty skin name hits the empty
            // case and changes nothing here.
            switch (Path.GetFileNameWithoutExtension(MainFormSkinOptions.SkinName).ToLower())
            {
                case "":
                    {
                        break;
                    }

                case "groove style red":
                case "groove style blue":
                case "groove style orange":
                case "winamp style":
                case "windows 8":
                case "redwin8":
                case "wmp 11":
                case "sunny":
                case "e.m":
                case "the sims 3":
                    CPC.UILog.Log("BeforeSkin: SetDefaultScale");
                    // This per-skin default runs before the fit check below, so when that check
                    // triggers, its smaller scale is applied last.
                    UpdateScaleDependedFromDpi(mainForm, bc.Options.UIOptions.GetDefaultScale());
                    break;
            }

            // Applies to all skins: if the usable screen is smaller than the skin's own
            // <MinimumSize>, scale down by the required ratio so that the skin fits.
            float sys = MyGuiScale.g_FontScaleDivBySys;
            // The threshold skips the fit check at about 100% scale, since the check only ever
            // lowers the scale.
            if (sys > 1.001f)
            {
                // Size.Empty (0x0) comes back when the skin has no usable value, and the
                // positive-size test then skips fitting.
                var req = ReadSkinMinSize(MainFormSkinOptions.GetFileNameOfSkin());
                if (req.Width > 0 && req.Height > 0)
                {
                    // Before the form has a window handle it cannot be placed on a screen, so the
                    // primary screen's working area, which excludes the taskbar, is used.
                    var wa = mainForm.IsHandleCreated ? Screen.FromControl(mainForm).WorkingArea
                                                      : Screen.PrimaryScreen.WorkingArea;
                    // Example: a 1920x1040 working area and a 1200x900 skin minimum give min(1.6,
                    // 1.1556) * 0.995 ≈ 1.1498, so the skin fits at up to about 115%.
                    double fit = Math.Min(wa.Width / (double)req.Width, wa.Height / (double)req.Height) * 0.995;
                    // Only a fit below the current scale changes anything. In the example above, a
                    // current scale of 1.25 is lowered to Math.Round(114.98) = 115 percent.
                    if (fit < sys)
                    {
                        int fitPercent = (int)Math.Round(fit * 100);
                        CPC.UILog.Log("BeforeSkin: fit scale " + fitPercent + "% (skin min " + req.Width + "x" + req.Height + ")");
                        UpdateScaleDependedFromDpi(mainForm, fitPercent);
                    }
                }
            }
        }

        // Skin's own declared MainForm <MinimumSize>, stored as a base64 serialized System.Drawing.Size.
        private static Size ReadSkinMinSize(string skinFile)
        {
            // Every failure is logged and turns into Size.Empty: missing file, bad XML, bad
            // base64, or a type the binder rejects.
            try
            {
                if (string.IsNullOrEmpty(skinFile) || !File.Exists(skinFile)) return Size.Empty;
                var doc = new XmlDocument();
                // With no resolver set, the document loads without fetching any external DTDs or
                // entities.
                doc.XmlResolver = null;
                doc.Load(skinFile);
                // Matches the MinimumSize child of the first element, at any depth, whose name
                // attribute is MainForm.
                var node = doc.SelectSingleNode("//*[@name='MainForm']/MinimumSize");
                if (node == null || string.IsNullOrEmpty(node.InnerText)) return Size.Empty;
                var data = Convert.FromBase64String(node.InnerText);
                using (var ms = new MemoryStream(data))
                {
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Binder = new SizeOnlyBinder();
                    object o = formatter.Deserialize(ms);
                    // A decoded object that is not a Size falls through to Size.Empty.
                    if (o is Size) return (Size)o;
                }
            }
            catch (Exception ex)
            {
                CPC.UILog.Log("ReadSkinMinSize: " + ex.Message);
            }
            return Size.Empty;
        }

        /// <summary>
        /// Restricts deserialization to one type. Any other type name in the stream throws, and
        /// ReadSkinMinSize catches and logs that.
        /// </summary>
        private sealed class SizeOnlyBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is compared. The assembly name is ignored, and the binding
                // always goes to the System.Drawing Size type.
                if (typeName == typeof(Size).FullName)
                    return typeof(Size);
                throw new System.Runtime.Serialization.SerializationException("Unexpected type: " + typeName);
            }
        }

        /// <summary>
        /// Runs in a fixed order: skin-specific menu setup before the base call, then the common
        /// updates, then per-skin font fixes, the main colour, and sound control alignment last so
        /// it uses the final layout.
        /// </summary>
        public override void UpdateAfterLoadSkin(MainForm mainForm)
        {
            switch (Path.GetFileNameWithoutExtension(MainFormSkinOptions.SkinName).ToLower())
            {
                case "x-plus":
                    //disable auto scaling for MainMenu. AutoScaling does not leave a place for MainMenu x plus logo
                    mainForm.MainMenu.AutoSize = false;
                    // A zero MaximumSize removes the upper size limit, so the menu is no longer
                    // capped.
                    mainForm.MainMenu.MaximumSize = new System.Drawing.Size(0, 0);
                    break;
            }

            base.UpdateAfterLoadSkin(mainForm);
            UpdateAllSkinButtons(mainForm);
            UpdateMainMenuScale(mainForm.MainMenu);
            // The default menu fore colour follows the skin's default menu item. Anything that reads
            // g_DefaultForeColor after this point sees that colour.
            if (mainForm.MainMenu.DefaultMenuItem != null)
                SkinToolStripMenuItem.g_DefaultForeColor = mainForm.MainMenu.DefaultMenuItem.ForeColor;
            switch (Path.GetFileNameWithoutExtension(MainFormSkinOptions.SkinName).ToLower())
            {
                case "skin1":
                    // Moves the time label 10 pixels to the right for this skin only.
                    mainForm.NavigationTimeLabel.Left += 10;
                    // Re-apply font Scaling for time label. It was increased in SkinUIC.LoadSkin(file).
                    mainForm.NavigationTimeLabel.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, 1 / g_Koof);
                    break;
                case "wmp 11":
                    // For this skin the default menu item font is reduced by the same 1/g_Koof
                    // factor as the time label.
                    mainForm.MainMenu.DefaultMenuItem.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.MainMenu.DefaultMenuItem.Font, 1 / g_Koof);
                    // Re-apply font Scaling for time label. It was increased in SkinUIC.LoadSkin(file).
                    mainForm.NavigationTimeLabel.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, 1 / g_Koof);
                    break;
                case "glassy":
                case "sunny":
                case "windows 8":
                    // Re-apply font Scaling for time label. It was increased in SkinUIC.LoadSkin(file).
                    mainForm.NavigationTimeLabel.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, 1 / g_Koof);
                    break;
                case "groove style red":
                case "groove style blue":
                case "groove style orange":
                    // Re-apply font Scaling for time label. It was increased in SkinUIC.LoadSkin(file).
                    mainForm.NavigationTimeLabel.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, 1 / g_Koof);
                    break;
                case "winamp style":
                    // Re-apply font Scaling for time label. It was increased in SkinUIC.LoadSkin(file).
                    if (g_Koof != 1.0) mainForm.NavigationTimeLabel.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, 1 / (g_Koof * 1.2));
                    // The menu height grows by g_Koof and is truncated: 20 px at 1.5 gives 30.
                    mainForm.MainMenu.Height = (int)(mainForm.MainMenu.Height * g_Koof);
                    mainForm.StatusBar_NetworkTrafficStatistic.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.StatusBar_NetworkTrafficStatistic.Font, 1 / (g_Koof * 1.2));
                    // The channel caption font is taken from skinTabPage1's font, not from its own
                    // current font.
                    mainForm.StatusBar_ChannelCaption.Font = IxroTor.Tools.UiScale.ScaleFont(mainForm.skinTabPage1.Font, 1 / g_Koof);
                    break;
            }
            // Reads the colour through the static MainForm._m rather than the mainForm argument,
            // after the skin has set the menu colours.
            ElmeVex.CD.UICWrapper.GuiMyColors.MainColor = MainForm._m.fileToolStripMenuItem.ForeColor;

            AlignSoundControls(mainForm);
        }

        private static void AlignSoundControls(MainForm f)
        {
            // Does nothing unless the form and both sound panels exist.
            if (f == null || f.SoundControlPanel == null || f.MutePanel == null) return;
            // Removing the handler before adding it keeps exactly one Resize subscription across
            // repeated skin loads; removing a handler that is not attached has no effect.
            f.SoundControlPanel.Resize -= SoundPanel_Resize;
            f.SoundControlPanel.Resize += SoundPanel_Resize;
            AlignSoundControlsCore(f);
        }

        /// <summary>
        /// Re-aligns after every sound panel resize by finding the owning MainForm from the panel
        /// that sent the event.
        /// </summary>
        private static void SoundPanel_Resize(object sender, EventArgs e)
        {
            var p = sender as Control; if (p == null) return;
            AlignSoundControlsCore(p.FindForm() as MainForm);
        }

        /// <summary>
        /// Places the button so the middle of its normal-state image sits at the target y, clamped
        /// inside a panel of the given height.
        /// </summary>
        private static void AlignButtonImageToTarget(DaldeRix.Skins.SkinButton b, int target, int panelH)
        {
            if (b == null) return;
            int marginY = b.Height/2;
            try {
                var rn = b.RegionNormal;
                // The image centre is taken from RegionNormal when it has a height; otherwise, or
                // if reading it throws, half the button height is used.
                if (rn != null && rn.Height > 0) marginY = rn.PositionY + rn.Height/2;
            } catch {}
            int top = target - marginY;
            if (top < 0) top = 0;
            // Example: target 20 with region PositionY 4 and Height 16 gives top 8; with a 30 px
            // button in a 32 px panel, 38 exceeds 32, so top becomes 2. A button taller than the
            // panel ends up at 0.
            if (top + b.Height > panelH) top = Math.Max(0, panelH - b.Height);
            b.Top = top;
        }

        /// <summary>
        /// Walks the control tree depth-first. SkinButtons are resized, but their own child
        /// controls are not visited.
        /// </summary>
        private void UpdateAllSkinButtons(Control c)
        {
            foreach (var item in c.Controls)
            {
                if (item is SkinButton)
                    UpdateSkinButtonSkinButton(item as SkinButton);
                else
                {
                    var ic = item as Control;
                    if (ic != null)
                        UpdateAllSkinButtons(ic);
                }

            }
        }

        private void UpdateSkinButtonSkinButton(SkinButton b)
        {
            // The normal-state region size is the reference that all five checked-state regions
            // are set to.
            int w = b.RegionNormal.Width;
            int h = b.RegionNormal.Height;
            //image same for all, if canceld in skin setings... or so...
            b.RegionCheckedActive.SetSize(w, h);
            b.RegionCheckedNormal.SetSize(w, h);
            b.RegionCheckedPressed.SetSize(w, h);
            b.RegionCheckedDisable.SetSize(w, h);
            b.RegionCheckedFocus.SetSize(w, h);
        }

        /// <summary>
        /// Template item captured by UpdateMainMenu. While it is null, the menu item overload of
        /// AssignMenuItemProperties2 returns without copying.
        /// </summary>
        private SkinToolStripMenuItem DefaultForSkinToolStripMenuItem = null;

        public override void UpdateMainMenu(SkinToolStripMenuItem defItem, MainForm mainForm)
        {
            // Expects the main menu to have at least one item and its first item to be a
            // SkinToolStripMenuItem; otherwise the indexer or the cast throws.
            DefaultForSkinToolStripMenuItem = (SkinToolStripMenuItem)mainForm.MainMenu.Items[0];
            ImproverBase.InitMenuImages();
            base.UpdateMainMenu(defItem, mainForm);

            if (defItem != null)
            {
                // Default check and arrow images from DFOS_Menus are used only when the skin left
                // them unset.
                if (defItem.ItemCheckImage == null)
                    defItem.ItemCheckImage = DFOS_Menus.CheckBoxImage;
                if (defItem.ItemArrowImage == null)
                    defItem.ItemArrowImage = DFOS_Menus.RightArrowImage;

                SetDefaultMenuItemRecursive(mainForm.MainMenu, defItem);
            }

        }

        /// <summary>
        /// Walks the menu tree. Only drop-downs that are SkinToolStripDropDownMenu are styled and
        /// descended into; other drop-downs and everything beneath them are skipped.
        /// </summary>
        private static void SetDefaultMenuItemRecursive(ToolStrip menu, SkinToolStripMenuItem defaultItem)
        {
            if (menu == null) return;

            // Example: NoSkinKoof 1.5 gives 24 px icons; 0.8 gives 13, which the floor raises to
            // 16.
            int iconSize = (int)Math.Round(16 * IxroTor.Tools.UiScale.NoSkinKoof);
            if (iconSize < 16) iconSize = 16;

            foreach (ToolStripItem item in menu.Items)
            {
                var dropDownItem = item as ToolStripDropDownItem;
                if (dropDownItem == null) continue;

                var skinDropDown = dropDownItem.DropDown as SkinToolStripDropDownMenu;
                if (skinDropDown == null) continue;

                skinDropDown.DefaultMenuItem = defaultItem;
                skinDropDown.ImageScalingSize = new Size(iconSize, iconSize);
                skinDropDown.ShowImageMargin = true;
                skinDropDown.RenderMode = ToolStripRenderMode.Custom;

                SetDefaultMenuItemRecursive(skinDropDown, defaultItem);
            }

        }

        public override void UpdateContextMenu(SkinContextMenuStrip menu)
        {
            base.UpdateContextMenu(menu);
            // Every context menu passed in takes its skin object from the audio streams menu of
            // ChannelListsNavigator's form, and its render mode from the main menu.
            SkinObject o = ChannelListsNavigator.m_MainForm.AudioStreamsContextMenuStrip1.GetSkinObject();
            menu.SetSkinObject(o);
            menu.RenderMode = MainForm._m.MainMenu.RenderMode;
        }

        public override void AssignMenuItemProperties2(SkinToolStripMenuItem dest)
        {
            if (DefaultForSkinToolStripMenuItem == null)
                return;
            dest.Padding = DefaultForSkinToolStripMenuItem.Padding;
            dest.Margin = DefaultForSkinToolStripMenuItem.Margin;
            dest.ImageTransparentColor = DefaultForSkinToolStripMenuItem.ImageTransparentColor;
            dest.Image = DefaultForSkinToolStripMenuItem.Image;
            dest.AutoSize = DefaultForSkinToolStripMenuItem.AutoSize;
            dest.BackgroundImage = DefaultForSkinToolStripMenuItem.BackgroundImage;
            dest.BackgroundImageLayout = DefaultForSkinToolStripMenuItem.BackgroundImageLayout;
            // Display style is forced to text only, whatever the template uses.
            dest.DisplayStyle = ToolStripItemDisplayStyle.Text;
            dest.TextAlign = DefaultForSkinToolStripMenuItem.TextAlign;
            // Drop-down colours are copied only for items that already have sub-items.
            if (dest.HasDropDownItems)
            {
                dest.DropDown.BackColor = DefaultForSkinToolStripMenuItem.BackColor;
                dest.DropDown.ForeColor = DefaultForSkinToolStripMenuItem.ForeColor;
            }
        }

        /// <summary>
        /// Reads the template with no null check, so it needs UpdateMainMenu to have set
        /// DefaultForSkinToolStripMenuItem first.
        /// </summary>
        public override void AssignMenuItemProperties2(SkinToolStripSeparator dest)
        {
            dest.Padding = DefaultForSkinToolStripMenuItem.Padding;
            dest.Margin = DefaultForSkinToolStripMenuItem.Margin;
        }
    }
}
