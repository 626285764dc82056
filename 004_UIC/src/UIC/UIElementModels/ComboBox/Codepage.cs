/*
 * Combobox for the codepage used when reading M3U playlists from a list provider. The constructor
 * asks `Encodings.GetCodePages` to fill two index-aligned lists, captions and numeric codepages,
 * and to set the current index from the provider's stored codepage. OnOK maps the chosen caption
 * back to its codepage number by position and writes it to the provider.
 */
using CPC.Loc;
using System.Collections.Generic;
using Tools;
using UIC.DialogPanels;
using UIC.Providers;

namespace UIC.UIElementModels.ComboBox
{
  internal class Codepage : UIC.UIElementModels.BaseModel
  {
    private int _Current;
    private CustomListProvider _Provider;

    public Codepage(BaseDlgPanel context, CustomListProvider prov)
      : base(context)
    {
      // The two lists are created before the GetCodePages call because that call fills them in
      // place; entry i of the captions describes entry i of the codepages.
      this.m_Codepages = new List<int>();
      this.m_CodepageCaptions = new List<string>();
      this._Current = -1;
      this._Provider = prov;
      Encodings.GetCodePages(this._Provider.M3uCodepage, ref this._Current, this.m_CodepageCaptions, this.m_Codepages);
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    private List<int> m_Codepages;
    private List<string> m_CodepageCaptions;

    protected override string GetValue()
    {
      return this.m_CodepageCaptions[this._Current];
    }

    protected override string GetValueName()
    {
      return "Options_Codepage";
    }

    protected override string GetCaption()
    {
      return g.GetString("M3u Codepage");
    }

    /// <summary>
    /// Returns Changed whenever the UI text matches a caption, even when the chosen codepage equals
    /// the one already stored.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      for (int index = 0; index < this.m_CodepageCaptions.Count; ++index)
      {
        if (ui == this.m_CodepageCaptions[index])
        {
          this._Provider.M3uCodepage = this.m_Codepages[index];
          return EApplyDialogResult.Changed;
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (string codepageCaption in this.m_CodepageCaptions)
      {
        // Taking list.Count before the Add gives the index the matching caption is about to
        // occupy.
        if (currentValue == codepageCaption)
          current = list.Count;
        list.Add(codepageCaption);
      }
    }
  }
}
