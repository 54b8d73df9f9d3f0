// Stand-in for the photo library's printing screen: the album order, printed page by page or as a PDF in the order folder.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Teltevex.Client;
using Teltevex.Client.User;

namespace Teltevex.Photo.Library
{
	public partial class PrintMedia
	{
		/// <summary>
		/// Writes the order to the order folder, then on a worker thread draws each album page there
		/// (150 dpi) and puts them in one PDF (PrinterSettings.Type 3, kept in LastAlbum) or prints
		/// them Images.Copies times, and prints the receipt; OnComplete follows. The total is the
		/// agreement's: album and priced cover per copy (unknown while the album price is), the
		/// PDF, less the promotion.
		/// </summary>
		public void Start(Album NewAlbum, Layout NewLayout, Cover NewCover, string Name, string Phone, string EMail, string Address, string Town, string PostalCode, bool HasPromotion, bool HasSavePDF, bool Full)
		{
			Update();
			string Folder = OrderFolder;
			int Copies = Images.Copies;
			double Each = NewAlbum.Price;
			if (NewCover != null && NewCover.Price > 0 && Each >= 0) Each += NewCover.Price;
			double Before = (Each < 0) ? -1 : Each * Copies + (HasSavePDF ? PrinterSettings.SaveAlbumPDFPrice : 0);
			double Total = (HasPromotion && Each > 0) ? Before * (100 - PrinterSettings.PromotionPercent) / 100 : Before;
			XmlDocument Doc = NewOrder(Name, Phone, EMail, Address, Town, PostalCode, Total, HasPromotion);
			XmlElement Order = (XmlElement)Doc.DocumentElement.AppendChild(Doc.CreateElement("Album"));
			string[] Values = { "album", NewAlbum.Name, "theme", NewLayout.ThemeName, "cover", (NewCover == null) ? "" : NewCover.Name, "copies", Copies.ToString(), "pages", NewLayout.Pages.Count.ToString(), "full", Full ? "true" : "false", "pdf", HasSavePDF ? "true" : "false" };
			for (int v = 0; v < Values.Length; v += 2) Order.SetAttribute(Values[v], Values[v + 1]);
			Doc.Save(Path.Combine(Folder, "Order.xml"));
			string Text = Language.Get("OrderLine", Copies, NewAlbum.Name + " (" + NewLayout.ThemeName + ((NewCover == null) ? "" : ", " + NewCover.Group + " " + NewCover.Name) + ")", AlbumTypes.PriceText(Each, "Pending"), AlbumTypes.PriceText(Each * Copies, "Pending")) + "\n";
			if (HasSavePDF) Text += Language.Get("AlbumSavePDF") + " " + Money(PrinterSettings.SaveAlbumPDFPrice) + "\n";
			if (HasPromotion && Each > 0) Text += Language.Get("OrderPromotion", PrinterSettings.PromotionPercent, Money(Before - Total)) + "\n";
			string Receipt = GetReceipt(Name, Phone, Text + Language.Get("ReceiptTotal") + " " + AlbumTypes.PriceText(Total, "Pending"));
			new Thread(delegate()
			{
				try
				{
					ArrayList Pages = new ArrayList();
					PdfDocument Pdf = new PdfDocument();
					for (int i = 0; i < NewLayout.Pages.Count; i++)
					{
						LayoutPage Page = (LayoutPage)NewLayout.Pages[i];
						SizeF Cm = PrintAlbum.PageSize(NewLayout, Page);
						string Jpeg = Path.Combine(Folder, "Page" + (i + 1) + ".jpg");
						using (Bitmap Sheet = new Bitmap((int)(Cm.Width * 59), (int)(Cm.Height * 59)))
						{
							using (Graphics G = Graphics.FromImage(Sheet)) PrintAlbum.DrawPage(G, NewLayout, Page, new Rectangle(0, 0, Sheet.Width, Sheet.Height), Math.Max(Sheet.Width, Sheet.Height), true);
							Sheet.Save(Jpeg, ImageFormat.Jpeg);
						}
						Pages.Add(new string[] { Jpeg, "" });
						if (PrinterSettings.Type != 3) continue;
						PdfPage Paper = Pdf.AddPage();
						Paper.Width = XUnit.FromCentimeter(Cm.Width);
						Paper.Height = XUnit.FromCentimeter(Cm.Height);
						using (XGraphics G = XGraphics.FromPdfPage(Paper))
						using (XImage Picture = XImage.FromFile(Jpeg))
						{
							G.DrawImage(Picture, 0, 0, Paper.Width.Point, Paper.Height.Point);
						}
					}
					if (PrinterSettings.Type == 3)
					{
						Pdf.Save(Path.Combine(Folder, "Album.pdf"));
						LastAlbum = Path.Combine(Folder, "Album.pdf");
					}
					else
					{
						ArrayList All = new ArrayList();
						for (int c = 0; c < Copies; c++) All.AddRange(Pages);
						PrintPages(PrinterSettings.Printer, All);
					}
				}
				catch (Exception Ex)
				{
					Errors.AddError("Print Album", Ex.Message, true);
				}
				PrintReceipt(Receipt);
				Finish();
			}).Start();
		}
	}
}
