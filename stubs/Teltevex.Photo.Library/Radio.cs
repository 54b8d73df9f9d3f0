// Stand-in for the photo library's Bluetooth receiver.
namespace Teltevex.Photo.Library.Bluetooth
{
	public class Radio
	{
		public static event NewPhotoHandler OnNewPhoto;
	}
}
