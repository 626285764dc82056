/*
 * A list-view editor for a caller's list of transponders, with one column per Field for the form's
 * tuner type. On load, SetTunerType picks the Field set, creates a column for each with the Field
 * stored in the column's Tag, and fills one row per transponder with the transponder in the row's
 * Tag. Clicking a cell places comboBox1 over it, and the column's Field fills the box; leaving the
 * box or changing its selection writes the value back through the same Field and hides the box.
 * Add, delete and load-from-base change m_List directly, so the caller's list object holds the
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using MeldaTraEngine;
using ElmeVex;


namespace ElmeVex.TvSources
{
  public partial class TransponderListEditorForm : Form
  {
    /// <summary>
    /// Reference to the caller's list, not a copy: add, delete and the load-from-base call all
    /// change the caller's list.
    /// </summary>
    private List<CTransponderInfo> m_List;
    /// <summary>
    /// Field for each column, in column order; index i here matches column i and sub-item i of
    /// every row.
    /// </summary>
    private List<Field> m_Fields = new List<Field>();
    private CDeviceID m_DeviceID;
    /// <summary>
    /// Passed unchanged to LoadTranspondersList when the list is reloaded from the base.
    /// </summary>
    private string m_ID;

    /// <summary>
    /// The cell and row under the open combo box; AplayCnChanges writes back only when the combo's
    /// Tag is still this same cell.
    /// </summary>
    private ListViewItem.ListViewSubItem m_LastSubItem = null;
    private ListViewItem m_LastItem;

    #region tuner fields

    /// <summary>
    /// One editable column: its caption and width, its cell text for a transponder, filling the
    /// shared combo box, and reading the box back into the transponder. The base gives an empty
    /// caption and cell, width 50, and no editing.
    /// </summary>
    private class Field
    {
      public virtual string GetCaption()
      {
        return "";
      }

      public virtual string GetItemText(CTransponderInfo tr)
      {
        return "";
      }

      public virtual void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
      }

      public virtual int GetWidth()
      {
        return 50;
      }

      public virtual void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
      }
    }

    private class FreqField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Frequency");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return tr.m_Frequency.ToString();
      }

      /// <summary>
      /// Only the current value is listed; DropDown style lets any other number be typed in.
      /// </summary>
      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        cb.Items.Add(tr.m_Frequency);

        cb.DropDownStyle = ComboBoxStyle.DropDown;
        cb.Text = tr.m_Frequency.ToString();
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        // Whatever text is typed goes through SafeToInt before being stored.
        tr.m_Frequency = GlobalResources.SafeToInt(cb.Text);
      }

      public override int GetWidth()
      {
        return 70;
      }
    }

    private class UrlField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Url");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return tr.m_Url;
      }

      /// <summary>
      /// A null URL is not added as an item, but the text is still set from it.
      /// </summary>
      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        if (tr.m_Url != null)
          cb.Items.Add(tr.m_Url);

        cb.DropDownStyle = ComboBoxStyle.DropDown;
        cb.Text = tr.m_Url;
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_Url = cb.Text;
      }

      public override int GetWidth()
      {
        return 170;
      }
    }

    private class NameField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Name");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return tr.m_ChName;
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        if (tr.m_ChName != null)
          cb.Items.Add(tr.m_ChName);

        cb.DropDownStyle = ComboBoxStyle.DropDown;
        cb.Text = tr.m_ChName;
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_ChName = cb.Text;
      }

      public override int GetWidth()
      {
        return 170;
      }
    }


    private class PolarizationField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Polarisation");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return GlobalResources.Strings.GetString(tr.m_IsVertPol ? "TrListEditor_Pol_Vertical" : "TrListEditor_Pol_Horizontal");
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        cb.Items.Add(GlobalResources.Strings.GetString("TrListEditor_Pol_Horizontal"));
        cb.Items.Add(GlobalResources.Strings.GetString("TrListEditor_Pol_Vertical"));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        // Item order matches the index test in TakeFromCombobox: 0 is horizontal, 1 is vertical.
        cb.SelectedIndex = tr.m_IsVertPol ? 1 : 0;
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_IsVertPol = (cb.SelectedIndex == 1);
      }

      public override int GetWidth()
      {
        return 70;
      }
    }

    private class SymbolrateField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_SymbolRate");
      }

      /// <summary>
      /// Shown in thousands with integer division: 27500000 shows as "27500", and 27499999 would
      /// show as "27499".
      /// </summary>
      public override string GetItemText(CTransponderInfo tr)
      {
        return (tr.m_SymbolRate / 1000).ToString();
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        // Suggested rates in the same thousands unit the cell uses; the user may still type any
        // value.
        int[] valuesSat = { 30000, 27500, 22000, 21995, 20000, 17180, 13846, 8000, 7804, 6900, 6857, 6111, 6100, 5998, 5632, 4445, 4398, 4000, 3998, 3100, 1365 };
        int[] valuesTerrestrial = { 8000, 7000, 6000 };
        int[] valuesCable = { 6950, 6900, 6875, 5900 };

        cb.Items.Clear();
        // The list is chosen by the transponder's own device type, not the form's. DVB-T and DVB-C
        // get their own lists; every other type, ATSC included, gets the satellite list.
        int[] avaliableValues = valuesSat;
        switch (tr.m_DeviceID.m_Type)
        {
          case ETunerTypes.DVB_T:
            avaliableValues = valuesTerrestrial;
            break;
          case ETunerTypes.DVB_C:
            avaliableValues = valuesCable;
            break;
        }

        for (int i = 0; i < avaliableValues.Length; i++)
          cb.Items.Add(avaliableValues[i]);

        cb.DropDownStyle = ComboBoxStyle.DropDown;
        cb.Text = (tr.m_SymbolRate / 1000).ToString();
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        // Inverse of the display scaling: typed "27500" is stored as 27500000.
        tr.m_SymbolRate = GlobalResources.SafeToInt(cb.Text) * 1000;
      }

      public override int GetWidth()
      {
        return 70;
      }
    }

    private class BandwidthField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Bandwidth");
      }

      /// <summary>
      /// Bandwidth is kept in m_SymbolRate in whole hertz and shown in MHz: 8000000 becomes 8,
      /// inserted into the localized format string.
      /// </summary>
      public override string GetItemText(CTransponderInfo tr)
      {
        return String.Format(GlobalResources.Strings.GetString("TrListEditor_Bandwidth_Mhz"), tr.m_SymbolRate / 1000000);
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        int[] valuesBW = { 8, 7, 6 };

        cb.Items.Clear();

        for (int i = 0; i < valuesBW.Length; i++)
          cb.Items.Add(String.Format(GlobalResources.Strings.GetString("TrListEditor_Bandwidth_Mhz"), valuesBW[i]));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        // With DropDownList, setting Text selects the item whose text matches, so the stored value
        // must format to one of the three listed strings.
        cb.Text = GetItemText(tr);
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        // The result of SafeToInt on the shown text is scaled by 1000000 back to the hertz unit
        // that GetItemText divides by.
        tr.m_SymbolRate = GlobalResources.SafeToInt(cb.Text) * 1000000;
      }

      public override int GetWidth()
      {
        return 70;
      }
    }

    private class FECField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_FEC");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return CTransponderInfo.FecAsString(tr.m_FEC);
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        // Lists every EFecValues member, so adding a value to the enum adds it to the choice.
        foreach (EFecValues v in Enum.GetValues(typeof(EFecValues)))
          cb.Items.Add(CTransponderInfo.FecAsString(v));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.Text = CTransponderInfo.FecAsString(tr.m_FEC);
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_FEC = CTransponderInfo.FecFromString(cb.Text);
      }

      public override int GetWidth()
      {
        return 40;
      }
    }

    private class PilotField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Pilot");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        // Pilot only has meaning for DVB-S2 modulations; for others the cell is blank, though the
        // combo still offers and stores a value.
        if (!CTransponderInfo.IsDvbS2(tr.m_Modulation))
          return "";

        return CTransponderInfo.PilotAsString(tr.m_Pilot);
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        foreach (EPilotValues v in Enum.GetValues(typeof(EPilotValues)))
          cb.Items.Add(CTransponderInfo.PilotAsString(v));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.Text = CTransponderInfo.PilotAsString(tr.m_Pilot);
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_Pilot = CTransponderInfo.PilotFromString(cb.Text);
      }

      public override int GetWidth()
      {
        return 50;
      }
    }

    private class RollOffField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_RollOff");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        // As with pilot, roll-off is blank unless the modulation is DVB-S2.
        if (!CTransponderInfo.IsDvbS2(tr.m_Modulation))
          return "";

        return CTransponderInfo.RollOffAsString(tr.m_RollOff);
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        foreach (ERollOffValues v in Enum.GetValues(typeof(ERollOffValues)))
          cb.Items.Add(CTransponderInfo.RollOffAsString(v));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.Text = CTransponderInfo.RollOffAsString(tr.m_RollOff);
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_RollOff = CTransponderInfo.RollOffFromString(cb.Text);
      }

      public override int GetWidth()
      {
        return 50;
      }
    }

    private class ModulationField : Field
    {
      public override string GetCaption()
      {
        return GlobalResources.Strings.GetString("TrListEditor_Modulation");
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        return CTransponderInfo.ModulationAsString(tr.m_Modulation);
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        foreach (EModulationValues v in Enum.GetValues(typeof(EModulationValues)))
          cb.Items.Add(CTransponderInfo.ModulationAsString(v));

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.Text = CTransponderInfo.ModulationAsString(tr.m_Modulation);
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        tr.m_Modulation = CTransponderInfo.ModulationFromString(cb.Text);
      }

      public override int GetWidth()
      {
        return 70;
      }
    }

    private class S2Field : Field
    {
      public override string GetCaption()
      {
        return "S2";
      }

      public override string GetItemText(CTransponderInfo tr)
      {
        // No separate S2 flag exists; the column is derived from whether the modulation is a
        // DVB-S2 one.
        if (!CTransponderInfo.IsDvbS2(tr.m_Modulation))
          return "";

        return "S2";
      }

      public override void UpdateComobox(ComboBox cb, CTransponderInfo tr)
      {
        cb.Items.Clear();

        cb.Items.Add("");
        cb.Items.Add("S2");

        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.SelectedIndex = CTransponderInfo.IsDvbS2(tr.m_Modulation) ? 1 : 0;
      }

      public override void TakeFromCombobox(ComboBox cb, CTransponderInfo tr)
      {
        // Writes the modulation directly. Choosing "S2" sets DVBS2, and choosing blank sets Qpsk,
        // which replaces whatever modulation was there before.
        switch(cb.SelectedIndex)
        {
          case 1:
            tr.m_Modulation = EModulationValues.DVBS2;
            break;
          default:
            tr.m_Modulation = EModulationValues.Qpsk;
            break;
        }
      }

      public override int GetWidth()
      {
        return 30;
      }
    }

    #endregion

    #region table init

    /// <summary>
    /// Only stores its arguments; columns and rows are built in the Load handler, after the form is
    /// created.
    /// </summary>
    public TransponderListEditorForm(List<CTransponderInfo> list, CDeviceID devID, string id, string caption)
    {
      InitializeComponent();

      ElmeVex.bc.DialogPositionStore.Registration(this);

      m_ID = id;
      m_List = list;
      m_DeviceID = devID;
      Text = caption;
    }


    private void TransponderListEditorForm_Load(object sender, EventArgs e)
    {
      SetTunerType();
    }

    /// <summary>
    /// Rebuilds the Field set and columns from the form's device type, then refills the rows. DVB-C
    /// and ATSC share the same three columns; DVB-T and DVBT_CUSTOM get frequency and bandwidth;
    /// NET gets URL and name. Any other type leaves m_Fields empty.
    /// </summary>
    private void SetTunerType()
    {
      listView1.Columns.Clear();
      m_Fields.Clear();

      switch (m_DeviceID.m_Type)
      {
        case ETunerTypes.DVB_S:
          m_Fields.Add(new FreqField());

          m_Fields.Add(new PolarizationField());
          m_Fields.Add(new SymbolrateField());
          m_Fields.Add(new S2Field());
          m_Fields.Add(new ModulationField());
          m_Fields.Add(new FECField());
          m_Fields.Add(new PilotField());
          m_Fields.Add(new RollOffField());
          break;

        case ETunerTypes.DVB_C:
          m_Fields.Add(new FreqField());
          m_Fields.Add(new SymbolrateField());
          m_Fields.Add(new ModulationField());
          break;

        case ETunerTypes.DVB_T:
        case ETunerTypes.DVBT_CUSTOM:
          m_Fields.Add(new FreqField());
          m_Fields.Add(new BandwidthField());
          break;

        case ETunerTypes.ATSC:
          m_Fields.Add(new FreqField());
          m_Fields.Add(new SymbolrateField());
          m_Fields.Add(new ModulationField());
          break;

        case ETunerTypes.NET:
          m_Fields.Add(new UrlField());
          m_Fields.Add(new NameField());
          break;
      }

      for (int i = 0; i < m_Fields.Count; i++)
      {
        ColumnHeader h = new ColumnHeader();
        // The Tag lets a click handler find a cell's Field from the column index alone.
        h.Tag = m_Fields[i];
        h.Text = m_Fields[i].GetCaption();
        h.Width = m_Fields[i].GetWidth();
        listView1.Columns.Add(h);        
      }

      FillTransponderList();
    }


    /// <summary>
    /// Rebuilds every row from m_List, so it must run after m_Fields is set up.
    /// </summary>
    private void FillTransponderList()
    {
      listView1.Items.Clear();

      foreach (CTransponderInfo tr in m_List)
        listView1.Items.Add(MakeItemForTransponder(tr));

    }

    /// <summary>
    /// m_Fields must hold at least one Field here, because field 0 gives the item text and the rest
    /// give sub-items in column order.
    /// </summary>
    private ListViewItem MakeItemForTransponder(CTransponderInfo tr)
    {
      ListViewItem lvitem = new ListViewItem();
      lvitem.Text = m_Fields[0].GetItemText(tr);

      for (int i = 1; i < m_Fields.Count; i++)
        lvitem.SubItems.Add(m_Fields[i].GetItemText(tr));

      // The row keeps the same transponder object, so writing through the Tag changes the entry in
      // m_List.
      lvitem.Tag = tr;

      return lvitem;
    }

    #endregion

    #region table control

    private void listView1_Click(object sender, EventArgs e)
    {
      Point localPoint = listView1.PointToClient(Control.MousePosition);
      // A fixed x of 5 finds the row from the click's vertical position alone; the column is then
      // found from the real x.
      ListViewItem item = listView1.GetItemAt(5, localPoint.Y);
      if (item == null)
        return;

      ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(localPoint.X, localPoint.Y);
      if (subItem == null)
        return;

      m_LastItem = item;
      m_LastSubItem = subItem;
      // The sub-item index is also the column index, which selects the Field to use.
      int col = item.SubItems.IndexOf(subItem);
      Field field = (Field)listView1.Columns[col].Tag;

      comboBox1.Tag = subItem;
      comboBox1.Bounds = subItem.Bounds;
      // Shifts the box, placed from the cell bounds in list coordinates, by the list's position
      // and client origin into form coordinates.
      comboBox1.Location = new Point(listView1.ClientRectangle.Left + listView1.Left + comboBox1.Left, listView1.ClientRectangle.Top + listView1.Top + comboBox1.Top);
      // Widened by the drop-down button width so the cell area stays as wide as the column.
      comboBox1.Width = listView1.Columns[col].Width + Win.WinApiFunctions.GetComboBoxButtonWidth(comboBox1);
      CTransponderInfo tr = (CTransponderInfo)item.Tag;

      // Visible is set only after the box is filled. Any SelectedIndexChanged raised while it
      // fills is then ignored, because AplayCnChanges needs the box to be visible.
      field.UpdateComobox(comboBox1, tr);
      comboBox1.Visible = true;
      comboBox1.Focus();
    }

    private void comboBox1_Leave(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      AplayCnChanges(cb);
    }

    /// <summary>
    /// Shared by Leave and SelectedIndexChanged. When the visible box still belongs to the last
    /// clicked cell, the value goes into the transponder and the cell is redrawn from it. In every
    /// case the box is then hidden.
    /// </summary>
    private void AplayCnChanges(ComboBox cb)
    {
      if (cb.Tag != null && cb.Visible)
      {
        ListViewItem.ListViewSubItem lvsItem = (ListViewItem.ListViewSubItem)cb.Tag;
        if(lvsItem == m_LastSubItem)
        {
          CTransponderInfo tr = (CTransponderInfo)m_LastItem.Tag;
          int col = m_LastItem.SubItems.IndexOf(lvsItem);
          Field field = (Field)listView1.Columns[col].Tag;

          field.TakeFromCombobox(cb, tr);

          // The cell is redrawn from the stored value, not the typed text, so it shows any scaling
          // or parsing: "27500.5" shows whatever SafeToInt made of it, divided as usual.
          lvsItem.Text = field.GetItemText(tr);
        }
      }

      cb.Visible = false;
    }

    /// <summary>
    /// In DropDownList columns, picking an item commits and closes the editor at once; typed text
    /// in DropDown columns is committed on Leave.
    /// </summary>
    private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      AplayCnChanges(cb);
    }

    private void Addbutton_Click(object sender, EventArgs e)
    {
      // With a row selected, the new entry copies that row's values field by field; with none
      // selected, it starts from a fresh CTransponderInfo.
      CTransponderInfo tr = new CTransponderInfo();
      if (listView1.SelectedItems.Count > 0)
      {
        CTransponderInfo selectedTr = (CTransponderInfo)listView1.SelectedItems[0].Tag;

        tr.m_ChName = selectedTr.m_ChName;
        tr.m_DeviceID = selectedTr.m_DeviceID;
        tr.m_FEC = selectedTr.m_FEC;
        tr.m_Frequency = selectedTr.m_Frequency;
        tr.m_IsVertPol = selectedTr.m_IsVertPol;
        tr.m_Modulation = selectedTr.m_Modulation;
        tr.m_Pilot = selectedTr.m_Pilot;
        tr.m_RollOff = selectedTr.m_RollOff;
        tr.m_SymbolRate = selectedTr.m_SymbolRate;
        tr.m_Url = selectedTr.m_Url;
      }

      m_List.Add(tr);

      ListViewItem item = MakeItemForTransponder(tr);
      listView1.Items.Add(item);
      SelectRow(item);
    }

    /// <summary>
    /// Scrolls to the row and selects it; other selected rows stay selected.
    /// </summary>
    private void SelectRow(ListViewItem item)
    {
      listView1.EnsureVisible(item.Index);
      listView1.FocusedItem = item;
      listView1.SelectedIndices.Add(item.Index);
    }

    private void DeleteButton_Click(object sender, EventArgs e)
    {
      if (listView1.SelectedItems.Count > 0)
      {
        // Ends up as the index of the last row removed, read before its removal; rows after it
        // shift up into that slot.
        int minIndex = -1;
        foreach (ListViewItem item in listView1.SelectedItems)
        {
          CTransponderInfo tr = (CTransponderInfo)item.Tag;
          m_List.Remove(tr);
          minIndex = item.Index;

          listView1.Items.Remove(item);
        }

        // Selects the row that moved into the last deleted slot. Deleting row 3 of 5 leaves four
        // rows and selects index 3, the former row 4. Deleting row 4 of 5 clamps to 3. If no rows
        // remain, the index becomes -1 and nothing is selected.
        if (minIndex >= listView1.Items.Count)
          minIndex = listView1.Items.Count - 1;
        if (minIndex >= 0)
          SelectRow(listView1.Items[minIndex]);
      }
    }

    private void FromBaseButton3_Click(object sender, EventArgs e)
    {
      // Loads into the same list object by reference, then rebuilds the rows from it; the columns
      // stay as they are.
      Diseq.CManager._m.m_TransponderList.LoadTranspondersList(m_DeviceID, m_List, m_ID);
      
      FillTransponderList();
    }

    private void OKbutton_Click(object sender, EventArgs e)
    {

    }
    #endregion

  }
}
