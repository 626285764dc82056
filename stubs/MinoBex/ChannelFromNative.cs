// Stand-in for the old engine's reader of its native channel struct (TChannel): the stand-in
// engine holds no native channels, so nothing can be read and an empty channel results.
namespace BaseTypes
{
	public partial class Channel
	{
		public unsafe Channel(void* nativeChannel)
			: this()
		{
		}
	}
}
