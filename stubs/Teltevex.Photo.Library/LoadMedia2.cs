// Stand-in for the photo library's card reader: finds the photos and videos on a drive.
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo.Library
{
	public class LoadMedia2
	{
		public static event VEmpty OnCounted;
		public static string Letter;
		public static int Total;

		public static bool Stopped
		{
			get { return true; }
		}

		public static void Start()
		{
		}

		public static void Stop(bool Clear)
		{
		}
	}
}
