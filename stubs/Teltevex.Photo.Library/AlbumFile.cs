// Stand-in for the photo library's album files: a .album zip of Album.xml and the photos it uses.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace Teltevex.Photo.Library
{
	public class AlbumFile
	{
		/// <summary>
		/// Writes Folder/Name.album (the name keeps letters, digits, '-' and spaces, as the PDF
		/// names do); false, leaving no file, when it cannot. Photos of the same name from other
		/// folders are stored as "2_name", "3_name"...
		/// </summary>
		public static bool Save(Layout Album, string CoverName, string Folder, string Name)
		{
			string Clean = "";
			foreach (char C in Name) if (Char.IsLetterOrDigit(C) || C == '-' || C == ' ') Clean += C;
			Clean = Clean.Trim();
			string Target = Path.Combine(Folder, ((Clean == "") ? "MyAlbum" : Clean) + ".album");
			try
			{
				XmlDocument Doc = new XmlDocument();
				XmlElement Root = (XmlElement)Doc.AppendChild(Album.ToXml(Doc));
				if (!String.IsNullOrEmpty(CoverName)) Root.SetAttribute("cover", CoverName);
				XmlNodeList Slots = Root.SelectNodes("Page/Photo");
				Hashtable Stored = new Hashtable(StringComparer.OrdinalIgnoreCase);
				int Slot = 0;
				Directory.CreateDirectory(Folder);
				using (ZipOutputStream Zip = new ZipOutputStream(File.Create(Target)))
				{
					foreach (LayoutPage Page in Album.Pages)
					{
						foreach (LayoutPhoto Photo in Page.Photos)
						{
							XmlElement E = (XmlElement)Slots[Slot++];
							if (Photo.Filename == null) continue;
							string Source = Photo.Filename.Replace('\\', Path.DirectorySeparatorChar), Entry = Path.GetFileName(Source);
							for (int n = 2; Stored.ContainsKey(Entry) && (string)Stored[Entry] != Source; n++) Entry = n + "_" + Path.GetFileName(Source);
							if (!Stored.ContainsKey(Entry)) Add(Zip, Entry, File.ReadAllBytes(Source));
							Stored[Entry] = Source;
							E.SetAttribute("file", Entry);
						}
					}
					Add(Zip, "Album.xml", Encoding.UTF8.GetBytes(Doc.OuterXml));
				}
				return true;
			}
			catch (Exception Error)
			{
				Console.WriteLine(Error.Message);
				try
				{
					File.Delete(Target);
				}
				catch
				{
				}
				return false;
			}
		}

		static void Add(ZipOutputStream Zip, string Entry, byte[] Data)
		{
			Zip.PutNextEntry(new ZipEntry(Entry));
			Zip.Write(Data, 0, Data.Length);
		}
	}
}
