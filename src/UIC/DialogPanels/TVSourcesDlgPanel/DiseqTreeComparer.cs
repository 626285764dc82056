using System.Collections.Generic;

using BaseTypes;

using CPC;

using Providers;

using Tools;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// Takes its snapshot in the constructor, so it must be created before the sources are edited.
	/// </summary>
	public class DiseqTreeComparer
	{
		CompareDiseqTreeHelper m_Save = new CompareDiseqTreeHelper();


		public DiseqTreeComparer()
		{
			m_Save.SaveStatus();
		}

		public bool Check(IDiseqTreeComparerDialogs parant, List<Provider> newProvidersOrNull)
		{
			return m_Save.CheckStatus2(parant, newProvidersOrNull);
		}

		/// <summary>The source was read as it is now: Check compares it with this state.</summary>
		public void SaveStatus(Provider p)
		{
			m_Save.SaveStatus(p);
		}

		#region Static

		/// <summary>
		/// Удаляет и отключает источники и удаляет каналы.
		/// </summary>
		public static void StopChannelAndRemoveScanPointsFromBase(List<ShortProviderID> scanPoints)
		{
			// Playback is stopped first if the current channel belongs to a source being removed,
			// and only then is the source deleted from the channel list.
			Channel scCur = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			if (scCur != null)
			{
				foreach (var f in scanPoints)
				{
					if (f.IsSameProviderID(scCur))
					{

						UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Stop, BaseEngine.GraphID.Current());
						break;
					}
				}
			}
			ChList.ChannelList._m.RemoveScanPointsFromBase(scanPoints);
		}
		#endregion
	}
}
