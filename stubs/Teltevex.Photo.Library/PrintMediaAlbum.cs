// Stand-in for the photo library's printing screen: the album order.
namespace Teltevex.Photo.Library
{
	public partial class PrintMedia
	{
		public void Start(Album NewAlbum, Layout NewLayout, Cover NewCover, string Name, string Phone, string EMail, string Address, string Town, string PostalCode, bool HasPromotion, bool HasSavePDF, bool Full)
		{
		}
	}
}
