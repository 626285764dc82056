/*
 * Detects satellite positions that appeared after a snapshot. SaveStatus must run first to record
 * the stored passive providers. CheckAndAddNewChannel lists them again and collects each satellite
 * provider with a positive position that is absent from the snapshot and has no DVB-S channel in
 * the selected-positions list.
 */
using System.Collections.Generic;
using ChList;
using Providers;

namespace ElmeVex.TvSources
{
  class CScanPostions
  {
    public void SaveStatus()
    {
      // Clearing first keeps repeated calls from mixing old and new snapshots.
      m_ScanPointOnStart.Clear();
      TvSourcesManager._m.PublicGetProviders(m_ScanPointOnStart, EGetProvidersType.OnlyPassiveStoraged );
    }

    public void CheckAndAddNewChannel( System.Windows.Forms.IWin32Window parent )
    {
      List<BaseTypes.Channel> dvbs_ch_list = ChannelList._m.GetSubChannelListProc( ChList.Storage.ESubListType.SelectedPositions, null, null );

      List<Provider> provlist = new List<Provider>();
      List<Provider> new_scans = new List<Provider>();

      TvSourcesManager._m.PublicGetProviders( new_scans, EGetProvidersType.OnlyPassiveStoraged );

      for ( int i = 0; i < new_scans.Count; i++ )
      {
        // check for satellite provider
        int sat_pos = 0;
        if ( new_scans[i] is SatelliteTunerProvider )
        {
          sat_pos = ( new_scans[i] as SatelliteTunerProvider ).SatPosition;
        }

        // Providers that are not satellite tuners keep position 0 and are skipped.
        if ( sat_pos > 0 )
        {
          bool old_have = false;
          foreach ( Provider prov in m_ScanPointOnStart )
          {
            if ( prov is SatelliteTunerProvider )
            {
              if ( ( prov as SatelliteTunerProvider ).SatPosition == sat_pos )
              {
                old_have = true;
                break;
              }
            }
          }
          if ( !old_have )
          {
            if ( !ChList.InfoFunctions.IsDvbSPositionPressent( sat_pos, dvbs_ch_list ) )
            {
              provlist.Add( new_scans[i] );
            }
          }
        }
      }
    } // func

    List<Provider> m_ScanPointOnStart = new List<Provider>();
  } // class
} // namespace
