// Stand-in for the photo library's photo frame.
namespace Teltevex.Photo.Library
{
	/// <summary>
	/// A picture from Content/Frames drawn over a photo.
	/// </summary>
	public class Frame
	{
		public string Filename;

		public Frame(string Filename)
		{
			this.Filename = Filename;
		}
	}
}
