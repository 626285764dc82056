/*
 * Takes a provider snapshot at construction, so Check reports the providers added, changed or
 * removed since this object was created. The static helper stops playback when the current channel
 * belongs to a provider being removed, and only then deletes that provider's scan points.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using UIC.Actions;

namespace UIC.TVSources
{
	public class DiseqTreeComparer
	{
		private CompareDiseqTreeHelper m_Save = new CompareDiseqTreeHelper();

		public DiseqTreeComparer()
		{
			m_Save.SaveStatus();
		}

		public bool Check(IDiseqTreeComparerDialogs parant, List<Providers.Provider> newProvidersOrNull)
		{
			return m_Save.CheckStatus2(parant, newProvidersOrNull);
		}

		public static void StopChannelAndRemoveScanPointsFromBase(List<ShortProviderID> scanPoints)
		{
			// Playback is stopped at most once, and only when the current channel belongs to one
			// of the removed providers.
			Channel lCH = CurrentChannelStore.UI_GetCurrent_Channel();

			if (lCH != null)
			{
				foreach (ShortProviderID lSPS in scanPoints)
				{
					if (lSPS.IsSameProviderID(lCH))
					{
						ActionsManager._m.Execute(EAction.Stop, BaseEngine.GraphID.Current());
						break;
					}
				}
			}

			ChList.ChannelList._m.RemoveScanPointsFromBase(scanPoints);
		}
	}
}
