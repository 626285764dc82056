/*
 * View that builds its panel, shows an image from a file name or byte stream, and toggles a left
 * margin.
 */
namespace UIC.UIElementModels
{
	public interface ICoverImageView
	{
		void IVodCollectionModelView_AfterInitPanel();
		void IVodCollectionModelView_SetImage(string fname, byte[] streamImage);
		void IVodCollectionModelView_EnableLeftMardin(bool en);
	}
}
