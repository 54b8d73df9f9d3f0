// Stand-in for the photo library's list of the session's photos and videos.
using System;
using System.Collections;
using System.IO;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo.Library
{
	public class PhotoImage
	{
		public string Filename;
		/// <summary>
		/// The folder the photo was found in, relative to the drive; null for a sent photo.
		/// </summary>
		public string Folder;
		/// <summary>
		/// Chosen for the CD.
		/// </summary>
		public bool Burn;
	}

	public class Images
	{
		/// <summary>
		/// Raised after each photo or video is added.
		/// </summary>
		public static event VEmpty OnUpdate;

		/// <summary>
		/// Copies of an album to print.
		/// </summary>
		public static int Copies = 1;

		static ArrayList MyPhotos = new ArrayList();
		static ArrayList MyVideos = new ArrayList();
		static string[] MyVideoTypes = { ".avi", ".mov", ".mp4", ".mpg", ".mpeg", ".wmv", ".3gp" };
		static string[] MyPhotoTypes = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

		public static bool IsPhoto(string Filename)
		{
			return Array.IndexOf(MyPhotoTypes, Path.GetExtension(Filename).ToLower()) >= 0;
		}

		public static bool IsVideo(string Filename)
		{
			return Array.IndexOf(MyVideoTypes, Path.GetExtension(Filename).ToLower()) >= 0;
		}

		public static PhotoImage Add(string Filename, string Folder)
		{
			PhotoImage Image = new PhotoImage();
			Image.Filename = Filename;
			Image.Folder = Folder;
			lock (MyPhotos)
			{
				if (IsVideo(Filename)) MyVideos.Add(Image);
				else MyPhotos.Add(Image);
			}
			if (OnUpdate != null) OnUpdate();
			return Image;
		}

		public static PhotoImage Get(int Index)
		{
			lock (MyPhotos) return (PhotoImage)MyPhotos[Index];
		}

		public static PhotoImage GetVideo(int Index)
		{
			lock (MyPhotos) return (PhotoImage)MyVideos[Index];
		}

		public static int Count
		{
			get { lock (MyPhotos) return MyPhotos.Count; }
		}

		public static int CountVideos
		{
			get { lock (MyPhotos) return MyVideos.Count; }
		}

		/// <summary>
		/// Ends the session's photos: the prints chosen from them and their edited copies go too,
		/// so none shows up for the next customer's photo of the same path.
		/// </summary>
		public static void Clear()
		{
			lock (MyPhotos)
			{
				MyPhotos.Clear();
				MyVideos.Clear();
			}
			Copies = 1;
			PrinterSettings.IClearCopies();
			string Edits = Path.GetDirectoryName(PrinterSettings.GetEditFile(""));
			if (Directory.Exists(Edits)) Directory.Delete(Edits, true);
		}

		/// <summary>
		/// Photos and videos chosen for the CD.
		/// </summary>
		public static int CountBurn
		{
			get
			{
				int Total = 0;
				lock (MyPhotos)
				{
					foreach (PhotoImage Image in MyPhotos) if (Image.Burn) Total++;
					foreach (PhotoImage Image in MyVideos) if (Image.Burn) Total++;
				}
				return Total;
			}
		}

		/// <summary>
		/// Discs of DiscMB megabytes that what is chosen for the CD fills, in order, counting an
		/// edited copy where one exists: a photo or video that would pass DiscMB, or comes after a
		/// full disc, opens the next disc.
		/// </summary>
		public static int GetBurnCDs(float DiscMB)
		{
			int CDs = 0;
			float MB = 0;
			lock (MyPhotos)
			{
				ArrayList All = new ArrayList(MyPhotos);
				All.AddRange(MyVideos);
				foreach (PhotoImage Image in All)
				{
					if (!Image.Burn) continue;
					float Size = new FileInfo(PrintMedia.GetPrintFile(Image.Filename)).Length / 1024f / 1024f;
					if (CDs == 0 || MB >= DiscMB || MB + Size > DiscMB)
					{
						CDs++;
						MB = 0;
					}
					MB += Size;
				}
			}
			return CDs;
		}
	}
}
