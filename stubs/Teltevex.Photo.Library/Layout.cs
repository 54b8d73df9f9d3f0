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

	public class Frame
	{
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
