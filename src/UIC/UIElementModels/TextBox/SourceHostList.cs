using System.Collections.Generic;
using UIC.DialogPanels;
using Providers.OTTBase;

namespace UIC.UIElementModels.TextBox
{
    /// <summary>
    /// API server of an OTT source, typed or picked from the source's list of servers.
    /// </summary>
    public class SourceHostList : SimpleHostEditor
    {
        public SourceHostList(BaseDlgPanel context, IGroup group, OTTBaseProviderType provider)
            : base(context, group, provider)
        {
        }

        public override bool IsComboBoxNeeded()
        {
            return true;
        }

        public override List<string> GetItemsList(out int selected)
        {
            var list = new List<string>(_Provider.GetApiServerUrlCasesOrNull() ?? new string[0]);
            selected = list.IndexOf(GetValueFromUI());
            return list;
        }
    }
}
