// Stand-in for the photo library's album types, covers and themes (Content/Albums.xml).
using System.Collections;
using System.Globalization;
using System.Xml;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	public class Album
	{
		public string Name;
		/// <summary>
		/// Below zero: the price is not known yet.
		/// </summary>
		public double Price;
		public ArrayList Covers = new ArrayList();
		/// <summary>
		/// The themes, each a Layout.
		/// </summary>
		public ArrayList Layouts = new ArrayList();
	}

	public class Cover
	{
		public string Name;
		public string Group;
		/// <summary>
		/// 0 is free; below zero the price is asked for.
		/// </summary>
		public double Price;
	}

	public class AlbumSettings
	{
		static ArrayList MyAlbums;

		static ArrayList Albums
		{
			get
			{
				if (MyAlbums == null) ClearLayouts(true);
				return MyAlbums;
			}
		}

		public static int AlbumCount
		{
			get { return Albums.Count; }
		}

		public static Album GetAlbum(int Index)
		{
			return (Album)Albums[Index];
		}

		/// <summary>
		/// The album type of that name; null when this kiosk has none.
		/// </summary>
		public static Album GetAlbum(string Name)
		{
			foreach (Album A in Albums) if (A.Name == Name) return A;
			return null;
		}

		public static Cover GetCover(string Name)
		{
			foreach (Album A in Albums)
			{
				foreach (Cover C in A.Covers) if (C.Name == Name) return C;
			}
			return null;
		}

		/// <summary>
		/// Forgets every change made to the themes; they are read again as shipped now (Reload) or
		/// when next asked for.
		/// </summary>
		public static void ClearLayouts(bool Reload)
		{
			MyAlbums = null;
			if (!Reload) return;
			XmlDocument Doc = new XmlDocument();
			Doc.Load(AppSettings.ContentFolder + "Albums.xml");
			ArrayList List = new ArrayList();
			foreach (XmlElement E in Doc.DocumentElement.SelectNodes("Album"))
			{
				Album A = new Album();
				A.Name = E.GetAttribute("name");
				A.Price = double.Parse(E.GetAttribute("price"), CultureInfo.InvariantCulture);
				foreach (XmlElement C in E.SelectNodes("Cover"))
				{
					Cover NewCover = new Cover();
					NewCover.Name = C.GetAttribute("name");
					NewCover.Group = C.GetAttribute("group");
					NewCover.Price = double.Parse(C.GetAttribute("price"), CultureInfo.InvariantCulture);
					A.Covers.Add(NewCover);
				}
				foreach (XmlElement L in E.SelectNodes("Layout"))
				{
					Layout Theme = new Layout(L, null);
					Theme.LoadedAlbum = A;
					A.Layouts.Add(Theme);
				}
				List.Add(A);
			}
			MyAlbums = List;
		}
	}
}
