// Stand-in for the photo library's album layout: pages, photo slots and text boxes, and their XML form.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	public enum AlbumFolds
	{
		Vertical,
		Horizontal
	}

	public enum PhotoStyles
	{
		NoBorderAndPadding,
		MediumPaddingWithNoBorder,
		ThinBlackBorder,
		ThickBlackBorder,
		ThinWhiteBorder,
		ThickWhiteBorder,
		DropShadow
	}

	public class LayoutText
	{
		public string Text;
		public string FontName;
		/// <summary>
		/// "xsmall", "small", "medium", "large" or "xlarge".
		/// </summary>
		public string FontSize;
		/// <summary>
		/// Empty or transparent: no fill behind the text.
		/// </summary>
		public Color FillColor;
		public Color TextColor;
		/// <summary>
		/// Place on the page, in fractions of the page (of the whole spread on a double page).
		/// </summary>
		public RectangleF Bounds;
	}

	public class LayoutPhoto
	{
		/// <summary>
		/// The photo in the slot (an edited copy once edited); null when the slot is empty.
		/// </summary>
		public string Filename;
		public Frame Frame;
		public PhotoStyles Border;
		public RectangleF Bounds;
	}

	public class LayoutPage
	{
		/// <summary>
		/// Two pages side by side across the fold (one above the other for a horizontal fold).
		/// </summary>
		public bool Double;
		public ArrayList Photos = new ArrayList();
		public ArrayList Texts = new ArrayList();
		/// <summary>
		/// Background of each half: 0 left or top, 1 right or bottom; a single page uses 0 only.
		/// Empty colour is white, a null or empty image is none.
		/// </summary>
		public Color[] BackColor = new Color[2];
		public string[] BackImage = new string[2];
	}

	public class Layout
	{
		public Album LoadedAlbum;
		/// <summary>
		/// The photos were placed in the slots for the customer (a full theme).
		/// </summary>
		public bool HasFull;
		public string ThemeName;
		/// <summary>
		/// Size of a single page in cm.
		/// </summary>
		public double Width;
		public double Height;
		public AlbumFolds Fold;
		public ArrayList Pages = new ArrayList();

		/// <summary>
		/// Reads a theme of Content/Albums.xml or the root of a saved album's Album.xml; photo
		/// file names are joined to Folder, frames and backgrounds are names in Content.
		/// </summary>
		public Layout(XmlElement Element, string Folder)
		{
			ThemeName = Element.GetAttribute("name");
			Width = Number(Element, "width");
			Height = Number(Element, "height");
			Fold = (Element.GetAttribute("fold") == "Horizontal") ? AlbumFolds.Horizontal : AlbumFolds.Vertical;
			HasFull = Element.GetAttribute("full") == "true";
			if (Element.GetAttribute("album") != "") LoadedAlbum = AlbumSettings.GetAlbum(Element.GetAttribute("album"));
			foreach (XmlElement P in Element.SelectNodes("Page"))
			{
				LayoutPage Page = new LayoutPage();
				Page.Double = P.GetAttribute("double") == "true";
				for (int i = 0; i < 2; i++)
				{
					Page.BackColor[i] = ReadColor(P, "color" + i);
					Page.BackImage[i] = Content("Backgrounds", P.GetAttribute("image" + i));
				}
				foreach (XmlElement E in P.SelectNodes("Photo"))
				{
					LayoutPhoto Photo = new LayoutPhoto();
					Photo.Bounds = ReadBox(E);
					if (E.GetAttribute("file") != "") Photo.Filename = String.IsNullOrEmpty(Folder) ? E.GetAttribute("file") : Path.Combine(Folder.Replace('\\', Path.DirectorySeparatorChar), E.GetAttribute("file"));
					if (E.GetAttribute("frame") != "") Photo.Frame = new Frame(Content("Frames", E.GetAttribute("frame")));
					if (E.GetAttribute("border") != "") Photo.Border = (PhotoStyles)Enum.Parse(typeof(PhotoStyles), E.GetAttribute("border"));
					Page.Photos.Add(Photo);
				}
				foreach (XmlElement E in P.SelectNodes("Text"))
				{
					LayoutText Text = new LayoutText();
					Text.Bounds = ReadBox(E);
					Text.Text = E.InnerText;
					Text.FontName = E.GetAttribute("font");
					Text.FontSize = E.GetAttribute("size");
					Text.FillColor = ReadColor(E, "fill");
					Text.TextColor = ReadColor(E, "color");
					Page.Texts.Add(Text);
				}
				Pages.Add(Page);
			}
		}

		/// <summary>
		/// The element Layout(XmlElement, folder) reads back: photos by file name only (the saver
		/// stores the files beside Album.xml), frames and backgrounds by their name in Content.
		/// </summary>
		public XmlElement ToXml(XmlDocument Doc)
		{
			XmlElement Root = Doc.CreateElement("Layout");
			Root.SetAttribute("name", ThemeName);
			Root.SetAttribute("width", Width.ToString(CultureInfo.InvariantCulture));
			Root.SetAttribute("height", Height.ToString(CultureInfo.InvariantCulture));
			Root.SetAttribute("fold", Fold.ToString());
			Root.SetAttribute("full", HasFull ? "true" : "false");
			if (LoadedAlbum != null) Root.SetAttribute("album", LoadedAlbum.Name);
			foreach (LayoutPage Page in Pages)
			{
				XmlElement P = (XmlElement)Root.AppendChild(Doc.CreateElement("Page"));
				P.SetAttribute("double", Page.Double ? "true" : "false");
				for (int i = 0; i < 2; i++)
				{
					WriteColor(P, "color" + i, Page.BackColor[i]);
					if (!String.IsNullOrEmpty(Page.BackImage[i])) P.SetAttribute("image" + i, Path.GetFileName(Page.BackImage[i]));
				}
				foreach (LayoutPhoto Photo in Page.Photos)
				{
					XmlElement E = WriteBox(P, "Photo", Photo.Bounds);
					if (Photo.Filename != null) E.SetAttribute("file", Path.GetFileName(Photo.Filename));
					if (Photo.Frame != null && !String.IsNullOrEmpty(Photo.Frame.Filename)) E.SetAttribute("frame", Path.GetFileName(Photo.Frame.Filename));
					E.SetAttribute("border", Photo.Border.ToString());
				}
				foreach (LayoutText Text in Page.Texts)
				{
					XmlElement E = WriteBox(P, "Text", Text.Bounds);
					E.InnerText = Text.Text;
					if (!String.IsNullOrEmpty(Text.FontName)) E.SetAttribute("font", Text.FontName);
					if (!String.IsNullOrEmpty(Text.FontSize)) E.SetAttribute("size", Text.FontSize);
					WriteColor(E, "fill", Text.FillColor);
					WriteColor(E, "color", Text.TextColor);
				}
			}
			return Root;
		}

		static string Content(string Folder, string Name)
		{
			return (Name == "") ? null : Path.Combine(AppSettings.ContentFolder + Folder, Name);
		}

		static double Number(XmlElement E, string Name)
		{
			double Value;
			return double.TryParse(E.GetAttribute(Name), NumberStyles.Float, CultureInfo.InvariantCulture, out Value) ? Value : 0;
		}

		static RectangleF ReadBox(XmlElement E)
		{
			return new RectangleF((float)Number(E, "x"), (float)Number(E, "y"), (float)Number(E, "w"), (float)Number(E, "h"));
		}

		static XmlElement WriteBox(XmlElement Parent, string Name, RectangleF Box)
		{
			XmlElement E = (XmlElement)Parent.AppendChild(Parent.OwnerDocument.CreateElement(Name));
			E.SetAttribute("x", Box.X.ToString("R", CultureInfo.InvariantCulture));
			E.SetAttribute("y", Box.Y.ToString("R", CultureInfo.InvariantCulture));
			E.SetAttribute("w", Box.Width.ToString("R", CultureInfo.InvariantCulture));
			E.SetAttribute("h", Box.Height.ToString("R", CultureInfo.InvariantCulture));
			return E;
		}

		/// <summary>
		/// Colours are ARGB in hex; a missing attribute is the empty colour.
		/// </summary>
		static Color ReadColor(XmlElement E, string Name)
		{
			string Value = E.GetAttribute(Name);
			return (Value == "") ? Color.Empty : Color.FromArgb(int.Parse(Value, NumberStyles.HexNumber));
		}

		static void WriteColor(XmlElement E, string Name, Color Value)
		{
			if (!Value.IsEmpty) E.SetAttribute(Name, Value.ToArgb().ToString("x8"));
		}
	}
}
