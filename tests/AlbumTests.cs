using System.Drawing;
using System.IO;
using System.Xml;
using Teltevex.Client;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	public class AlbumTests
	{
		[Fact]
		public void LayoutXmlRoundTripKeepsEveryEdit()
		{
			AlbumSettings.ClearLayouts(true);
			Layout Lay = (Layout)AlbumSettings.GetAlbum(0).Layouts[1];
			LayoutPage Page = (LayoutPage)Lay.Pages[0];
			Page.BackColor[0] = Color.Blue;
			Page.BackImage[1] = AppSettings.ContentFolder + "Backgrounds" + Path.DirectorySeparatorChar + "Sky.png";
			LayoutPhoto Photo = (LayoutPhoto)Page.Photos[0];
			Photo.Filename = "/elsewhere/Edits/a.jpg";
			Photo.Frame = new Frame(AppSettings.ContentFolder + "Frames" + Path.DirectorySeparatorChar + "Gold.png");
			Photo.Border = PhotoStyles.ThinBlackBorder;
			LayoutText Text = (LayoutText)Page.Texts[0];
			Text.Text = "Our Holiday";
			Text.FontName = "DejaVu Serif";
			Text.FontSize = "xlarge";
			Text.FillColor = Color.Yellow;
			Text.TextColor = Color.Red;
			Lay.HasFull = true;
			XmlDocument Doc = new XmlDocument();
			Doc.AppendChild(Lay.ToXml(Doc));
			Assert.Equal("a.jpg", ((XmlElement)Doc.SelectSingleNode("//Photo")).GetAttribute("file"));

			XmlDocument Saved = new XmlDocument();
			Saved.LoadXml(Doc.OuterXml);
			Layout Back = new Layout(Saved.DocumentElement, Path.GetTempPath() + "LoadAlbum\\");
			Assert.Equal(Path.Combine(Path.GetTempPath(), "LoadAlbum", "a.jpg"), ((LayoutPhoto)((LayoutPage)Back.Pages[0]).Photos[0]).Filename);
			Assert.Same(Lay.LoadedAlbum, Back.LoadedAlbum);
			Assert.True(Back.HasFull);
			XmlDocument Again = new XmlDocument();
			Again.AppendChild(Back.ToXml(Again));
			Assert.Equal(Doc.OuterXml, Again.OuterXml);
			AlbumSettings.ClearLayouts(true);
		}
	}
}
