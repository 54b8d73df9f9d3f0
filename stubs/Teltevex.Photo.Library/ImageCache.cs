// Stand-in for the photo library's thumbnail cache.
using System.Collections;
using System.Drawing;
using System.IO;

namespace Teltevex.Photo.Library
{
	public class ImageCache
	{
		static Hashtable MyImages = new Hashtable();

		/// <summary>
		/// A copy of the picture no larger than Size pixels either way, kept for later calls; null
		/// when the file is not a picture that can be read.
		/// </summary>
		public static Image GetImage(string Filename, int Size)
		{
			// The file's time is part of the key, so a picture written again is read again.
			string Key = Filename + "|" + Size + "|" + File.GetLastWriteTime(Filename.Replace('\\', Path.DirectorySeparatorChar)).Ticks;
			lock (MyImages)
			{
				if (MyImages.ContainsKey(Key)) return (Image)MyImages[Key];
			}
			Image Thumb = null;
			try
			{
				using (Image Full = Image.FromFile(Filename.Replace('\\', Path.DirectorySeparatorChar)))
				{
					float Scale = System.Math.Min(1f, System.Math.Min((float)Size / Full.Width, (float)Size / Full.Height));
					Thumb = new Bitmap(Full, System.Math.Max(1, (int)(Full.Width * Scale)), System.Math.Max(1, (int)(Full.Height * Scale)));
				}
			}
			catch
			{
			}
			lock (MyImages)
			{
				MyImages[Key] = Thumb;
			}
			return Thumb;
		}
	}
}
