using System.Windows.Forms;
using ElmeVex.ChList;


namespace ElmeVex.Providers.CydanorTV.API
{
	/// <summary>
	/// Загрузка списка VOD
	/// </summary>
	class GetVodListCommand : Providers.CydanorBase.GetVodListBaseCommand
	{
		/// <summary>
		/// Binds the shared VOD command to the CydanorTV API manager.
		/// </summary>
		internal GetVodListCommand()
			: base(ApiManager._m)
		{
		}

		protected override string GetUiCaption()
		{
			return "CydanorTV VOD list";
		}
	}
}
