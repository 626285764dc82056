/*
 * Checkbox models bound to an object handed to their constructor rather than to a global setting:
 * an Internet TV provider, an LNB, a BDAOptions object, a template URL item, or a custom-list or
 * generic provider. Each constructor stores that object in a field before calling UpdateValue, and
 * most also call UpdateCaption or UpdateTooltip, because the overridden getters read the field.
 * When the object is null, GetValue yields false, and the provider and URL-item captions fall back
 * to empty strings. Some OnOK methods compare the stored value with the checkbox before writing
 * and may report NoChanged. Others write straight away and return Changed.
 */
using System.Linq;
using System.Text;

namespace UIC.UIElementModels.CheckBox
{
	/// <summary>
	/// Enables or disables one Internet TV provider. With a null provider, the box reads false and
	/// OnOK reports NoChanged.
	/// </summary>
	class ItvProvider : BaseModel
	{
		private Providers.InternetTVProvider _Provider;
		public ItvProvider(UIC.DialogPanels.BaseDlgPanel context, Providers.InternetTVProvider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// Enabled is written only for a present provider whose state differs from the
			// checkbox. Every other case falls through to NoChanged.
			if (_Provider != null && (_Provider.Enabled != GetValueFromUI()))
			{
				_Provider.Enabled = GetValueFromUI();
				return UIC.DialogPanels.EApplyDialogResult.Changed;
			}

			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}

		protected override bool GetValue()
		{
			return (_Provider != null) ? _Provider.Enabled : false;
		}
		protected override string GetValueName()
		{
			// The provider's DLL ID is appended so that providers with different IDs get different
			// names. For example, a DllID of 5 gives "ItvProv5". With no provider, the name is
			// "Options_Itv".
			return (_Provider == null) ? "Options_Itv" : "ItvProv" + _Provider.GetDeviceID().DllID.ToString();
		}
		protected override string GetCaption()
		{
			return (_Provider != null) ? _Provider.GetCaption() : "";
		}
	}

	/// <summary>
	/// Toggles m_bPower on one LNB object and passes its group to the base model, unlike the
	/// provider checkboxes, which pass null.
	/// </summary>
	class LnbPower : BaseModel
	{
		private Providers.Satellite.Objects.Lnb _Lnb;
		public LnbPower(UIC.DialogPanels.BaseDlgPanel context, IGroup group, Providers.Satellite.Objects.Lnb l)
			: base(context, group)
		{
			_Lnb = l;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// The flag is written without comparing against the old value, and Changed is returned
			// whenever OnOK runs.
			if (_Lnb != null)
				_Lnb.m_bPower = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_Lnb != null) ? _Lnb.m_bPower : false;
		}
		protected override string GetValueName()
		{
			return "Lnb_Power";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("LNB_Power");
		}
	}

	/// <summary>
	/// This class and the four after it each map one boolean field of a BDAOptions object to a
	/// checkbox in the given group. All of them use the same pattern: store the object, write the
	/// field in OnOK without comparing, and return Changed.
	/// </summary>
	class BdaUseDemux : BaseModel
	{
		private BaseEngine.BDAOptions _BDA;
		public BdaUseDemux(UIC.DialogPanels.BaseDlgPanel context, IGroup group, BaseEngine.BDAOptions bda)
			: base(context, group)
		{
			_BDA = bda;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_BDA != null)
				_BDA.m_IsUseDemultiplexor = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_BDA != null) ? _BDA.m_IsUseDemultiplexor : false;
		}
		protected override string GetValueName()
		{
			return "BDA_BdaUseDemux";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Use Demultiplexor and TIF");
		}
	}

	/// <summary>
	/// Maps m_IsUseTunerRequest. The name "BDA_TunerR" keeps it apart from the sibling BDA
	/// checkboxes.
	/// </summary>
	class BdaUseTunerRequest : BaseModel
	{
		private BaseEngine.BDAOptions _BDA;
		public BdaUseTunerRequest(UIC.DialogPanels.BaseDlgPanel context, IGroup group, BaseEngine.BDAOptions bda)
			: base(context, group)
		{
			_BDA = bda;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_BDA != null)
				_BDA.m_IsUseTunerRequest = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_BDA != null) ? _BDA.m_IsUseTunerRequest : false;
		}
		protected override string GetValueName()
		{
			return "BDA_TunerR";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Use ITunerRequest");
		}
	}

	/// <summary>
	/// Maps m_IsUseSymbolrateinKS under the name "BDA_SR".
	/// </summary>
	class BdaSymbolInKS : BaseModel
	{
		private BaseEngine.BDAOptions _BDA;
		public BdaSymbolInKS(UIC.DialogPanels.BaseDlgPanel context, IGroup group, BaseEngine.BDAOptions bda)
			: base(context, group)
		{
			_BDA = bda;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_BDA != null)
				_BDA.m_IsUseSymbolrateinKS = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_BDA != null) ? _BDA.m_IsUseSymbolrateinKS : false;
		}
		protected override string GetValueName()
		{
			return "BDA_SR";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Symbol Rate in kilo-symbols");
		}
	}

	/// <summary>
	/// Maps m_bHybridTuner_C_T under the name "BDA_Hybr".
	/// </summary>
	class BdaHybrCT : BaseModel
	{
		private BaseEngine.BDAOptions _BDA;
		public BdaHybrCT(UIC.DialogPanels.BaseDlgPanel context, IGroup group, BaseEngine.BDAOptions bda)
			: base(context, group)
		{
			_BDA = bda;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_BDA != null)
				_BDA.m_bHybridTuner_C_T = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_BDA != null) ? _BDA.m_bHybridTuner_C_T : false;
		}
		protected override string GetValueName()
		{
			return "BDA_Hybr";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Hybrid DVB-CT tuner");
		}
	}

	/// <summary>
	/// Maps m_IsNotStartMoreOneDeviceAtOnce under the name "BDA_MoreOne".
	/// </summary>
	class BdaNoMoreOne : BaseModel
	{
		private BaseEngine.BDAOptions _BDA;
		public BdaNoMoreOne(UIC.DialogPanels.BaseDlgPanel context, IGroup group, BaseEngine.BDAOptions bda)
			: base(context, group)
		{
			_BDA = bda;
			UpdateValue();
			UpdateCaption();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_BDA != null)
				_BDA.m_IsNotStartMoreOneDeviceAtOnce = GetValueFromUI();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_BDA != null) ? _BDA.m_IsNotStartMoreOneDeviceAtOnce : false;
		}
		protected override string GetValueName()
		{
			return "BDA_MoreOne";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("No more than one device");
		}
	}

	/// <summary>
	/// Enables one template URL entry through its Enabled2 flag. The caption comes from the item's
	/// Caption and the tooltip from its Comment, which is why the constructor also calls
	/// UpdateTooltip.
	/// </summary>
	class M3uTemplateUrl : BaseModel
	{
		private Providers.TvSourcesTemplates.TvSourcesTemplate.UrlItem _Item;

		public M3uTemplateUrl(UIC.DialogPanels.BaseDlgPanel context, Providers.TvSourcesTemplates.TvSourcesTemplate.UrlItem url)
			: base(context, null)
		{
			_Item = url;
			UpdateValue();
			UpdateCaption();
			UpdateTooltip();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_Item != null)
			{
				// The checkbox is read once into newVal, so the comparison and the write both use
				// the same value.
				bool newVal = GetValueFromUI();
				if (_Item.Enabled2 != newVal)
				{
					_Item.Enabled2 = newVal;
					return UIC.DialogPanels.EApplyDialogResult.Changed;
				}
			}

			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}

		protected override bool GetValue()
		{
			return (_Item != null) ? _Item.Enabled2 : false;
		}
		protected override string GetValueName()
		{
			// The item ID is appended so that each URL row gets its own name. For example, ID 12
			// gives "Options_Url_12", while a null item gives only the prefix.
			return "Options_Url_" + ((_Item == null) ? "" : _Item.ID.ToString());
		}
		protected override string GetCaption()
		{
			return (_Item == null) ? "" : _Item.Caption;
		}
		protected override string GetToolTip()
		{
			return (_Item == null) ? "" : _Item.Comment;
		}
	}

	/// <summary>
	/// Reads and writes EnhancersSettings.bMergeChannelsWithSameName of a custom-list provider.
	/// GetValue tolerates a null provider, but OnOK dereferences _Provider directly and so needs it
	/// non-null.
	/// </summary>
	class MergeChannelsWithSameName : BaseModel
	{
		private Providers.CustomListProvider _Provider;
		public MergeChannelsWithSameName(UIC.DialogPanels.BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (_Provider.EnhancersSettings.bMergeChannelsWithSameName == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			_Provider.EnhancersSettings.bMergeChannelsWithSameName = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_Provider != null) ? _Provider.EnhancersSettings.bMergeChannelsWithSameName : false;
		}
		protected override string GetValueName()
		{
			return "Options_MergeChannelsWithSameName";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Merge channels with same name");
		}
	}

	/// <summary>
	/// The checkbox is the inverse of EnhancersSettings.bCutVertDiv: a ticked box means bCutVertDiv
	/// is false.
	/// </summary>
	class UseOriginalChannelNames : BaseModel
	{
		private Providers.Provider _Provider;
		public UseOriginalChannelNames(UIC.DialogPanels.BaseDlgPanel context, Providers.Provider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// The comparison is made against the negated checkbox. For example, a ticked box
			// (true) with bCutVertDiv false means no change.
			if (_Provider.EnhancersSettings.bCutVertDiv == !GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			// A change sets b3HashAsFolder and bCutVertDiv together to the same negated value.
			// Only bCutVertDiv is compared and read back, yet both flags follow the checkbox.
			_Provider.EnhancersSettings.b3HashAsFolder = _Provider.EnhancersSettings.bCutVertDiv = !GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			// The && short-circuits, so a null provider yields false without touching
			// EnhancersSettings.
			return (_Provider != null) && !_Provider.EnhancersSettings.bCutVertDiv;
		}
		protected override string GetValueName()
		{
			return "Options_OrigName";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Use channel names as source");
		}
	}

	class ImportGuidUrlFromM3u : BaseModel
	{
		private Providers.CustomListProvider _Provider;
		public ImportGuidUrlFromM3u(UIC.DialogPanels.BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// m_bImportXmlTVFromM3u is written without comparing, and this needs _Provider
			// non-null, whereas GetValue returns false for null.
			_Provider.m_bImportXmlTVFromM3u = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_Provider != null) ? _Provider.m_bImportXmlTVFromM3u : false;
		}
		protected override string GetValueName()
		{
			return "Options_GuidUrlFromM3u";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Import Guide links from M3U");
		}
	}

	class ImportGuidFromStream : BaseModel
	{
		private Providers.CustomListProvider _Provider;
		public ImportGuidFromStream(UIC.DialogPanels.BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// The checkbox is mapped onto the parse mode: true stores Enabled and false stores
			// Disabled.
			_Provider.ProviderParams.m_DvbEpgParseMode = (GetValueFromUI()) ? BaseTypes.EDvbEpgParseMode.Enabled : BaseTypes.EDvbEpgParseMode.Disabled;
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			// Any mode other than Disabled shows as ticked. OnOK writes back only Enabled or
			// Disabled, so confirming a ticked box stores Enabled.
			return (_Provider != null) ? _Provider.ProviderParams.m_DvbEpgParseMode != BaseTypes.EDvbEpgParseMode.Disabled : false;
		}
		protected override string GetValueName()
		{
			return "Options_ImportGuidFromStream";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Guide from stream");
		}
	}

	class ImportChannelsAsRadio : BaseModel
	{
		private Providers.CustomListProvider _Provider;
		public ImportChannelsAsRadio(UIC.DialogPanels.BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context, null)
		{
			_Provider = prov;
			UpdateValue();
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			// m_bImportChannelsAsRadio is written without comparing, and the method returns
			// Changed every time it runs.
			_Provider.m_bImportChannelsAsRadio = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return (_Provider != null) ? _Provider.m_bImportChannelsAsRadio : false;
		}
		protected override string GetValueName()
		{
			return "Options_ImportChannelsAsRadio";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Import channels as radio");
		}
	}
}
