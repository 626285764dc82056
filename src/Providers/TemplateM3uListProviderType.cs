/*
 * Builds its playlist providers lazily from the template on the first GetProvidersOfTuner call,
 * then leaves the listing to the base class.
 */
using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>A source made from a template file: one playlist per url of the template.</summary>
	public class TemplateM3uListProviderType : BaseNetProviderType
	{
		public TvSourcesTemplates.TvSourcesTemplate Template;
		public string WebSite = "";

		public TemplateM3uListProviderType(DeviceIDWT devID) : base(devID) { }

		public override List<Provider> GetProvidersOfTuner(EGetProvidersType t)
		{
			// Fills only while the list is empty, so repeated calls add no copies; disabled urls
			// are skipped.
			if (Template != null && m_Providers.Count == 0)
				foreach (var u in Template.Urls)
				{
					if (!u.Enabled2) continue;
					var p = new TemplateM3uListProvider(m_ID, this);
					p.SetUrl(u.Url);
					p.SetUserCaption(u.Caption, false);
					m_Providers.Add(p);
				}
			return base.GetProvidersOfTuner(t);
		}
	}
}
