using System.Drawing;
using System.IO;
using System.Windows.Forms;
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

		[Theory]
		[InlineData(19.99, 0, 1, false, false, "$19.99", "(Linen) Free\r\n20 x 20 cm")]
		[InlineData(19.99, 4.5, 2, false, false, "$48.98", "$4.50 each\r\n20 x 20 cm")]
		[InlineData(-1, 4.5, 2, false, false, "Price to follow", "Square album (Classic) Price to follow")]
		[InlineData(-1, 0, 1, false, true, "Price to follow", "Save your album as a PDF $1.50")]
		[InlineData(19.99, 4.5, 2, true, true, "$45.43", "2 copies")]
		public void AgreementShowsTheOrderAndItsTotal(double AlbumPrice, double CoverPrice, int Copies, bool Promotion, bool SavePDF, string Total, string Line)
		{
			int Percent = PrinterSettings.PromotionPercent;
			double PDFPrice = PrinterSettings.SaveAlbumPDFPrice;
			PrinterSettings.PromotionPercent = 10;
			PrinterSettings.SaveAlbumPDFPrice = 1.5;
			Album Type = new Album();
			Type.Name = "Square album";
			Type.Price = AlbumPrice;
			Cover Linen = new Cover();
			Linen.Name = "Linen";
			Linen.Group = "Hard cover";
			Linen.Price = CoverPrice;
			Images.Copies = Copies;
			PrintAlbumAgreement Agreement = new PrintAlbumAgreement();
			Agreement.Size = new Size(1004, 646);
			Agreement.Refresh(Type, (Layout)AlbumSettings.GetAlbum(0).Layouts[0], Linen, Promotion, SavePDF, "7");
			using (Bitmap Page = new Bitmap(1004, 646))
			using (Graphics G = Graphics.FromImage(Page))
			{
				Kit.Call(Agreement, "OnPaint", new PaintEventArgs(G, new Rectangle(0, 0, 1004, 646)));
			}
			Images.Copies = 1;
			PrinterSettings.PromotionPercent = Percent;
			PrinterSettings.SaveAlbumPDFPrice = PDFPrice;
			Assert.Equal(Total, Kit.Field(Agreement, "PriceLine"));
			Assert.Contains(Line, Kit.Field(Agreement, "MyString").ToString());
		}
	}
}
