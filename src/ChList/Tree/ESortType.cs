using System;

namespace ChList.Tree
{
	public enum ESortType {
		ByNumber = 0,
		Album,
		AsInSource,
		ByFileStamp,
		ByFolder,
		ByGenre,
		ByName,
		ByPerformer,
		ByPopularity,
		ByTime,
		ByTypeAndCaption,
		Folder,
		Own,
		TagAlbum,
		TagArtist,
		TagGenre,
		Unsorted
	}
}
