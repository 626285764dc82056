using System;
using BaseEngine;
using BaseTypes;

namespace Providers.OTTBase
{
	/// <summary>What is asked when the playable url of a channel is got before opening it.</summary>
	public class GetUrlBaseParams
	{
		public GraphID GraphID;
		/// <summary>A copy of the channel; the provider writes the url into it.</summary>
		public Channel CopyOfChannel;
		public Channel FromList;
		public DateTime UtcStartTime;
		public EChannelPlaybackModeTag PlaybackTag;

		public GetUrlBaseParams(GraphID graphID, Channel ch, Channel fromList, DateTime utcStart, EChannelPlaybackModeTag tag)
		{
			GraphID = graphID;
			CopyOfChannel = ch;
			FromList = fromList;
			UtcStartTime = utcStart;
			PlaybackTag = tag;
		}
	}
}
