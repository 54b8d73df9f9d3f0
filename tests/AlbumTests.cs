/*
 * Tests the album path: the layout XML round trip, the agreement screen's order lines and total,
 * where page background and border edits land, and a whole order printed to a PDF. Editor brings a
 * fresh form to the album editor the way the type, cover and theme screens would, and History
 * reads the form's screen history, so a test can check that an apply screen returns to the editor
 * without leaving history entries behind. The layouts of AlbumSettings, PrinterSettings and Images
 * are shared statics, so each test resets them or restores their old values.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive.Tests
{
	public class AlbumTests
	{
		[Fact]
		public void LayoutXmlRoundTripKeepsEveryEdit()
		{
			// GetAlbum(0).Layouts[1] is edited in place below, so the layouts are cleared before
			// the test and again at its end.
			AlbumSettings.ClearLayouts(true);
			Layout Lay = (Layout)AlbumSettings.GetAlbum(0).Layouts[1];
			LayoutPage Page = (LayoutPage)Lay.Pages[0];
			Page.BackColor[0] = Color.Blue;
			Page.BackImage[1] = AppSettings.ContentFolder + "Backgrounds" + Path.DirectorySeparatorChar + "Sky.png";
			LayoutPhoto Photo = (LayoutPhoto)Page.Photos[0];
			// The photo is in another folder, and the XML must keep only its file name, as the
			// assert below shows.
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
			// On load, the photo's file name is joined to the folder given to the constructor.
			Assert.Equal(Path.Combine(Path.GetTempPath(), "LoadAlbum", "a.jpg"), ((LayoutPhoto)((LayoutPage)Back.Pages[0]).Photos[0]).Filename);
			// The loaded layout must refer to the very same album object as the original, not a
			// copy of it.
			Assert.Same(Lay.LoadedAlbum, Back.LoadedAlbum);
			Assert.True(Back.HasFull);
			XmlDocument Again = new XmlDocument();
			Again.AppendChild(Back.ToXml(Again));
			// Writing the loaded layout back must give the same XML, so a load neither drops nor
			// changes any attribute.
			Assert.Equal(Doc.OuterXml, Again.OuterXml);
			AlbumSettings.ClearLayouts(true);
		}

		[Theory]
		[InlineData(19.99, 0, 1, false, false, "$19.99", "(Linen) Free\r\n20 x 20 cm")]
		[InlineData(19.99, 4.5, 2, false, false, "$48.98", "$4.50 each\r\n20 x 20 cm")]
		[InlineData(-1, 4.5, 2, false, false, "Price to follow", "Square album (Classic) Price to follow")]
		[InlineData(-1, 0, 1, false, true, "Price to follow", "Save your album as a PDF $1.50")]
		[InlineData(19.99, 4.5, 2, true, true, "$45.43", "Copies: 2")]
		public void AgreementShowsTheOrderAndItsTotal(double AlbumPrice, double CoverPrice, int Copies, bool Promotion, bool SavePDF, string Total, string Line)
		{
			int Percent = PrinterSettings.PromotionPercent;
			double PDFPrice = PrinterSettings.SaveAlbumPDFPrice;
			// These fixed values are what the expected strings are built on; the old values are
			// put back before the asserts, so a failing assert leaves the settings restored.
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
				// PriceLine and MyOrderLines are read only after this paint, so the test relies on
				// painting to fill them.
				Kit.Call(Agreement, "OnPaint", new PaintEventArgs(G, new Rectangle(0, 0, 1004, 646)));
			}
			Images.Copies = 1;
			PrinterSettings.PromotionPercent = Percent;
			PrinterSettings.SaveAlbumPDFPrice = PDFPrice;
			Assert.Equal(Total, Kit.Field(Agreement, "PriceLine"));
			Assert.Contains(Line, Kit.Field(Agreement, "MyOrderLines").ToString());
		}

		/// <summary>
		/// The form on the album editor with a theme of an album type, empty, as the album type,
		/// cover and theme screens leave it.
		/// </summary>
		static PhotosLiveForm Editor(int Type, int Theme)
		{
			AlbumSettings.ClearLayouts(true);
			PhotosLiveForm Form = Kit.Open();
			Kit.Call(Form, "MyChoice_OnSelected", 0);
			Kit.Call(Form, "MyAlbumTypes_OnSelected", Type);
			Kit.Call(Form, "MyAlbumCovers_OnSelected", AlbumSettings.GetAlbum(Type).Covers[0]);
			// false is the Full flag; the caller disposes the returned form.
			Kit.Call(Form, "MyThemeOptions_OnSelected", AlbumSettings.GetAlbum(Type).Layouts[Theme], false);
			Kit.Pump();
			return Form;
		}

		static string History(PhotosLiveForm Form)
		{
			// The entries are joined with spaces; the tests compare this before and after an edit
			// to show that an apply screen leaves the history as it found it.
			return string.Join(" ", ((ArrayList)Kit.Field(Form, "MyHistory")).ToArray());
		}

		/// <summary>
		/// Each visible button of BackgroundApply, on the first page of a theme, puts blue on the
		/// halves given (B blue, - not; a space between pages) and Back lands on the editor.
		/// </summary>
		[Theory]
		[InlineData(0, 0, "0:B B B|1:B - -|2:B B B|3:B B B|6:B - -|7:B - -")]
		[InlineData(0, 1, "0:BB BB B|2:B- B- B|3:-B -B B|6:B- -- -|7:-B -- -")]
		[InlineData(1, 0, "0:B B B|1:B - -|4:B B B|5:B B B|8:B - -|9:B - -")]
		[InlineData(1, 1, "0:BB BB|4:B- B-|5:-B -B|8:B- --|9:-B --")]
		public void PageBackgroundGoesWhereTheApplyButtonSays(int Type, int Theme, string Expected)
		{
			using (PhotosLiveForm Form = Editor(Type, Theme))
			{
				AlbumEditor Edit = Kit.Field<AlbumEditor>(Form, "MyAlbumEditor");
				RenderContainer Apply = Kit.Field<RenderContainer>(Form, "MyPageBackgroundApply");
				string Before = History(Form);
				ArrayList Seen = new ArrayList();
				Kit.Call(Form, "MyAlbumEditor_OnLayoutPageBackColorEdit", Edit);
				Kit.Call(Form, "MyToolbar_OnBack", Form);
				foreach (Button B in (ArrayList)Kit.Field(Apply, "MyButtons"))
				{
					// Hidden buttons are skipped, so the expected strings list only the visible
					// indexes, such as 0, 1, 2, 3, 6 and 7 for type 0, theme 0.
					if (!B.Visible) continue;
					// Every background is reset before each button, so each entry shows that
					// button's effect alone.
					foreach (LayoutPage Page in Edit.CurrentLayout.Pages) Page.BackColor = new Color[2];
					Kit.Call(Form, "MyAlbumEditor_OnLayoutPageBackColorEdit", Edit);
					Kit.Call(Form, "MyPageBackgroundChoice_OnSelect", Kit.Field(Form, "MyPageBackgroundChoice"));
					Kit.Call(Form, "MyPageBackgroundColor_OnComplete", Color.Blue);
					Kit.Tap(B);
					string Pages = "";
					foreach (LayoutPage Page in Edit.CurrentLayout.Pages)
					{
						Pages += " ";
						// A single page reads only half 0.
						for (int i = 0; i < (Page.Double ? 2 : 1); i++) Pages += (Page.BackColor[i] == Color.Blue) ? "B" : "-";
					}
					Seen.Add(B.Index + ":" + Pages.Trim());
					Assert.Equal(Before, History(Form));
					Assert.Same(Edit, Kit.Field(Form, "MyCurrentMenu"));
				}
				Assert.Equal(Expected, string.Join("|", Seen.ToArray()));
			}
			AlbumSettings.ClearLayouts(true);
		}

		[Fact]
		public void BorderGoesOnTheSelectedPhotoOrOnAll()
		{
			using (PhotosLiveForm Form = Editor(0, 1))
			{
				AlbumEditor Edit = Kit.Field<AlbumEditor>(Form, "MyAlbumEditor");
				RenderContainer Choice = Kit.Field<RenderContainer>(Form, "MyBorderChoice");
				RenderContainer Apply = Kit.Field<RenderContainer>(Form, "MyBorderApply");
				string Before = History(Form);
				LayoutPhoto Second = (LayoutPhoto)Edit.CurrentPage.Photos[1];
				Rectangle Slot = PrintAlbum.Place(Second.Bounds, (Rectangle)Kit.Call(Edit, "get_PageBounds"));
				// Slot is the second photo's bounds placed within the editor's page bounds;
				// tapping 5 pixels in from its corner selects that photo for MyApplyOne.
				Kit.Tap(Edit, Slot.Left + 5, Slot.Top + 5);
				foreach (string Which in new string[] { "MyApplyOne", "MyApplyAll" })
				{
					Kit.Tap(Kit.Field<Button[]>(Edit, "MyTools")[2]);
					Assert.Same(Choice, Kit.Field(Form, "MyCurrentMenu"));
					// This point in the choice screen is expected to pick ThinBlackBorder, the
					// border that the count below looks for.
					Kit.Tap(Choice, 30, 80);
					Assert.Same(Apply, Kit.Field(Form, "MyCurrentMenu"));
					Kit.Tap(Kit.Field<Button>(Apply, Which));
					Assert.Equal(Before, History(Form));
					Assert.Same(Edit, Kit.Field(Form, "MyCurrentMenu"));
					string Borders = "";
					foreach (LayoutPage Page in Edit.CurrentLayout.Pages)
					{
						foreach (LayoutPhoto Photo in Page.Photos) Borders += (Photo.Border == PhotoStyles.ThinBlackBorder) ? "T" : "-";
					}
					// MyApplyOne runs first and marks only the second of six photos ("-T----");
					// MyApplyAll then marks all six, so running them in the other order would hide
					// the one-photo case.
					Assert.Equal((Which == "MyApplyOne") ? "-T----" : "TTTTTT", Borders);
				}
			}
			AlbumSettings.ClearLayouts(true);
		}

		/// <summary>
		/// Six photos, a type, a priced cover, a full theme, Done, Continue, two copies, the details,
		/// no promotion or PDF copy, Print: a PDF of the album's pages in the order folder, back at
		/// the title.
		/// </summary>
		[Fact]
		public void AlbumOrderPrintsThePagesToAPdf()
		{
			string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string Receipts = PrinterSettings.ReceiptPrinter;
			int Type = PrinterSettings.Type;
			// The old values are saved above and put back at the end of the test.
			PrinterSettings.ReceiptPrinter = "none";
			PrinterSettings.Type = 3;
			Directory.CreateDirectory(Folder);
			Images.Clear();
			for (int i = 0; i < 6; i++)
			{
				using (Bitmap B = new Bitmap(40, 30))
				{
					// The colour is (255, i × 40, 0): red is always 255 and green runs 0 to 200,
					// so the red check on Page1 below passes wherever a photo covers that point.
					using (Graphics G = Graphics.FromImage(B)) G.Clear(Color.FromArgb(255, i * 40, 0));
					B.Save(Path.Combine(Folder, i + ".png"));
				}
				Images.Add(Path.Combine(Folder, i + ".png"), "");
			}
			AlbumSettings.ClearLayouts(true);
			// Cleared, so the path read after the order is the one this order wrote.
			PrintMedia.LastAlbum = null;
			using (PhotosLiveForm Form = Kit.Open())
			{
				Kit.Call(Form, "MyChoice_OnSelected", 0);
				Kit.Tap((Button)Kit.Field<ArrayList>(Kit.Field(Form, "MyAlbumTypes"), "MyButtons")[0]);
				Kit.Tap((Button)Kit.Field<ArrayList>(Kit.Field(Form, "MyAlbumCovers"), "MyButtons")[1]);
				Kit.Tap((Button)Kit.Field<ArrayList>(Kit.Field(Form, "MyThemeOptions"), "MyTiles")[0]);
				AlbumEditor Edit = Kit.Field<AlbumEditor>(Form, "MyAlbumEditor");
				Assert.Same(Edit, Kit.Field(Form, "MyCurrentMenu"));
				Assert.Equal(Images.Get(0).Filename, ((LayoutPhoto)Edit.CurrentPage.Photos[0]).Filename);
				Kit.Tap(Kit.Field<Button>(Edit, "MyDone"));
				Kit.Tap(Kit.Field<Button>(Kit.Field(Form, "MyAlbumPreview"), "MyDone"));
				// One tap of More gives the 2 copies that Order.xml must show.
				Kit.Tap(Kit.Field<Button>(Kit.Field(Form, "MyPrintCopies"), "MyMore"));
				Kit.Tap(Kit.Field<Button>(Kit.Field(Form, "MyPrintCopies"), "MyContinue"));
				// The detail screens must come up in this order; the promotion code is left empty,
				// so no discount applies.
				foreach (string Entry in new string[] { "MyUserName", "MyUserPhone", "MyUserEMail", "MyUserAddressFirstLine", "MyUserAddressTown", "MyUserAddressPostalCode", "MyPromotionCode" })
				{
					Assert.Same(Kit.Field(Form, Entry), Kit.Field(Form, "MyCurrentMenu"));
					Kit.Field<TextEntryContainer>(Form, Entry).Value = (Entry == "MyPromotionCode") ? "" : "Ann";
					Kit.Tap(Kit.Field<Button>(Kit.Field(Form, Entry), "MyContinue"));
				}
				Kit.Tap(Kit.Field<Button>(Kit.Field(Form, "MyAlbumSavePDFChoice"), "MyNo"));
				Kit.Tap(Kit.Field<Button>(Kit.Field(Form, "MyPrintAlbumAgreement"), "Continue"));
				// Printing runs until the form is back on the attract screen, with up to 20000
				// allowed for it.
				Assert.True(Kit.Pump(20000, () => Kit.Field(Form, "MyCurrentMenu") == Kit.Field(Form, "MyAttract")));
				string Order = Path.GetDirectoryName(PrintMedia.LastAlbum);
				// The PDF must be in Orders/<OrderId> under the content folder, with OrderId taken
				// from the form's PrintMedia.
				Assert.Equal(Path.Combine(AppSettings.ContentFolder + "Orders", Kit.Field<PrintMedia>(Form, "MyPrintMedia").OrderId), Order);
				Assert.Equal(3, PdfSharp.Pdf.IO.PdfReader.Open(PrintMedia.LastAlbum, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
				XmlDocument Doc = new XmlDocument();
				Doc.Load(Path.Combine(Order, "Order.xml"));
				Assert.Equal("2", ((XmlElement)Doc.SelectSingleNode("//Album")).GetAttribute("copies"));
				Assert.Equal("48.98", Doc.DocumentElement.GetAttribute("total"));
				using (Bitmap Page = new Bitmap(Path.Combine(Order, "Page1.jpg")))
				{
					Assert.True(Page.GetPixel(Page.Width / 2, Page.Height / 3).R > 200);
				}
				// The order folder is deleted while the form is still open; the shared settings
				// are restored after it.
				Directory.Delete(Order, true);
			}
			PrinterSettings.ReceiptPrinter = Receipts;
			PrinterSettings.Type = Type;
			Images.Clear();
			Directory.Delete(Folder, true);
			AlbumSettings.ClearLayouts(true);
		}
	}
}
