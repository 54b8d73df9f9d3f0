// Stand-in for the photo library's album layout: pages, photo slots and text boxes.
using System.Drawing;
using System.Xml;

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
		ThinBlackBorder
	}

	public class LayoutText
	{
		public string Text;
		public string FontName;
		public string FontSize;
		public Color FillColor;
		public Color TextColor;
	}

	public class LayoutPhoto
	{
		/// <summary>
		/// The photo in the slot (an edited copy once edited); null when the slot is empty.
		/// </summary>
		public string Filename;
		public Frame Frame;
		public PhotoStyles Border;
	}

	public class LayoutPage
	{
		public bool Double;
	}

	public class Layout
	{
		public Album LoadedAlbum;
		public bool HasFull;
		public string ThemeName;
		public double Width;
		public double Height;
		public AlbumFolds Fold;

		public Layout(XmlElement Element, string Folder)
		{
		}
	}
}
