// Stand-in for the photo library's album page drawing.
using System.Drawing;

namespace Teltevex.Photo.Library
{
	public class PrintAlbum
	{
		public static void RenderPhotoStyle(Graphics g, PhotoStyles Style, Image Photo, Rectangle R, int Padding, int Quality, bool Print)
		{
		}
	}
}
