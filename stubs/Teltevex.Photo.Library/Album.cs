// Stand-in for the photo library's album types and covers (Content/Albums.xml).
namespace Teltevex.Photo.Library
{
	public class Album
	{
		public string Name;
		public double Price;
	}

	public class Cover
	{
		public string Name;
		public string Group;
		public double Price;
	}

	public class AlbumSettings
	{
		public static int AlbumCount;

		public static Album GetAlbum(int Index)
		{
			return null;
		}

		public static Cover GetCover(string Name)
		{
			return null;
		}

		public static void ClearLayouts(bool Reload)
		{
		}
	}
}
