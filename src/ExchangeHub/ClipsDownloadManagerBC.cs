using ElmeVex;

namespace ExchangeHub
{
	public class ClipsDownloadManagerBC
	{
		//=========================================================
		/// <summary>
		/// Test for download channel in the section of COD channels. 
		/// </summary>
		/// <param name="gr"></param>
		/// <param name="ch"></param>
		/// <param name="possibleRecord">True, if we can record stream</param>
		/// <returns>True, if the clip download was started or is already in process.</returns>
		public static bool TryRecordOverClipDownload( MinoBex.CGraph gr, BaseTypes.Channel ch, out bool possibleRecord)
		{
			// Test for download COD channel section. 
			possibleRecord = true;
			// VOD channels that record by downloading take priority over the graph's own record
			// possibility.
			if( ch != null )
			{
				string srcExt = "";
				if( VOD.VodManager.IsVodRecordOverDownloadClip( ch.m_ID, out srcExt))
				{
					// Empty URL here means the clip is matched by channel.
					if( ClipsDownloadManager._m.IsClipAleadyInProcess( ch, "") )
					{
						return true;
					}
					DownloadClip( ch, "", srcExt);
					return true;
				}
			}
			// Test for clip download possibility of the graph: 
			if( gr != null )
			{
				MinoBex.Record.CGraphRecordPossibility pos = gr.GetGraphRecordPossibility();
				// A missing possibility object counts as recordable, so the download branch is
				// skipped.
				possibleRecord = pos == null || pos.m_bPossibleRecord;
				// If we have avability to download clip, but can not to record, then download it.
				if( pos != null && pos.m_bPossibleDownload && possibleRecord == false )
				{
					// Without a stored clip URL the current sub-channel link is used and written
					// back into the possibility object for later calls.
					if( string.IsNullOrEmpty( pos.m_ClipUrl ))
					{
						BaseTypes.Channel currentChannel = gr.GetCurrentChannel();
						MinoBex.SubChannelsUrlCollection urlCollection = SubChannelsManager.GetSubChannelUrlCollecttion( currentChannel );
						if( false == SubChannelsManager._m.TryFindRecordOrDownloadLink( urlCollection ) )
						{
							// No usable link: report that nothing was started, leaving
							// possibleRecord false.
							return false;
						}
						pos.m_ClipUrl = urlCollection.m_Current.m_Url;
						pos.m_ClipExt = urlCollection.m_Current.m_RecordExt;
					}
					// Check, if clip download is already exists:
					if( ClipsDownloadManager._m.IsClipAleadyInProcess( null, pos.m_ClipUrl ))
					{
						return true;
					}
					DownloadClip( ch, pos.m_ClipUrl, pos.m_ClipExt );
					return true;
				}
			}
			//== 
			return false;
		}

		public static bool DownloadSubChannelClip(BaseTypes.Channel ch, MinoBex.SubChannelUrl sub)
		{
			// Check, if clip download is already exists:
			if( ClipsDownloadManager._m.IsClipAleadyInProcess( null, sub.m_Url ) )
			{
				return true;
			}
			return DownloadClip( ch, sub.m_Url, sub.m_RecordExt );
		}

		//=========================================================
		private static bool DownloadClip(BaseTypes.Channel ch, string url, string ext)
		{
			// The record directory is resolved from the current graph, not the graph passed to
			// TryRecordOverClipDownload.
			string srcDir = ElmeVex.Actions.CStartRecordAction.GetRecordDirectoryAndAsk( MinoBex.CGraph.GetCurrentValue() );
			return ClipsDownloadManager._m.DownloadClip( ch, url, ext, srcDir);
		}
	}
}
