/*
 * Each test gets a fresh form, a temporary folder with two 40x30 PNGs added to Images, cleared
 * copy counts and no receipt printer. Dispose deletes any order folder that was written, closes
 * the form and restores the receipt printer and the direct print PIN. Tests either walk the
 * screens by tapping or call a handler by name to start partway, with copies set directly through
 * SetCopies. They then check the current menu, the order XML and the totals.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	/// <summary>
	/// Photo printing through the form's handlers and screens, with two photos on the shipped
	/// print sizes (6x4, a postcard with options, a PIN print) and the receipt printer off.
	/// </summary>
	public class PrintingTests : IDisposable
	{
		/// <summary>
		/// Field initialisers run before the constructor, so the form is open before the photos are
		/// added.
		/// </summary>
		PhotosLiveForm Form = Kit.Open();
		string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// Both settings are read before the constructor changes them.
		/// </summary>
		string[] Saved = { PrinterSettings.ReceiptPrinter, PrinterSettings.DirectPrintPin };

		public PrintingTests()
		{
			Directory.CreateDirectory(Folder);
			Images.Clear();
			PrinterSettings.IClearCopies();
			for (int i = 0; i < 2; i++)
			{
				using (Bitmap B = new Bitmap(40, 30)) B.Save(Path.Combine(Folder, i + ".png"));
				Images.Add(Path.Combine(Folder, i + ".png"), "");
			}
			PrinterSettings.ReceiptPrinter = "none";
		}

		public void Dispose()
		{
			// The dash keeps Path.Combine from getting null when no order was made, and Exists
			// then guards the delete.
			string Order = Path.Combine(AppSettings.ContentFolder + "Orders", Screen<PrintMedia>("MyPrintMedia").OrderId ?? "-");
			if (Directory.Exists(Order)) Directory.Delete(Order, true);
			Form.Dispose();
			PrinterSettings.ReceiptPrinter = Saved[0];
			PrinterSettings.DirectPrintPin = Saved[1];
			Images.Clear();
			PrinterSettings.IClearCopies();
			Directory.Delete(Folder, true);
		}

		T Screen<T>(string Name)
		{
			return Kit.Field<T>(Form, Name);
		}

		object Current
		{
			get { return Screen<object>("MyCurrentMenu"); }
		}

		void Choose(int Size, int Photo, int Copies)
		{
			// Size indexes the shipped PrintSizes in the summary's order: 0 is the 6x4, 1 the
			// postcard and 2 the PIN print.
			PrinterSettings.SetCopies(Images.Get(Photo).Filename, (PrintSize)PrinterSettings.PrintSizes[Size], Copies);
		}

		void Tap(object Screen, string Button)
		{
			Kit.Tap(Kit.Field<RenderControl>(Screen, Button));
		}

		void Type(string Entry, string Text)
		{
			Screen<TextEntryContainer>(Entry).Value = Text;
			// Sets the entry's value and taps its Continue, which moves on only if the value is
			// accepted.
			Tap(Screen<object>(Entry), "MyContinue");
		}

		bool BackAtTitle()
		{
			// An order ends when the title screen is current again.
			return Kit.Pump(10000, () => Current == Screen<object>("MyAttract"));
		}

		[Fact]
		public void TwoPhotosAreChosenPrintedAndTheOrderWritten()
		{
			Kit.Call(Form, "MyViewImages_OnPrint", (object)null);
			ChooseImages2 Choose = Screen<ChooseImages2>("MyChooseImages");
			RenderControl[] Tiles = Kit.Field<RenderControl[]>(Choose, "MyTiles");
			// Continue with nothing chosen stays on the choice screen.
			Tap(Choose, "MyContinue");
			Assert.Same(Choose, Current);
			// Two taps on tile 0 give it 2 copies of the 6x4; size button 1 then picks the
			// postcard for tile 1.
			Kit.Tap(Tiles[0]);
			Kit.Tap(Tiles[0]);
			Kit.Tap((RenderControl)Kit.Field<ArrayList>(Choose, "MySizeButtons")[1]);
			Kit.Tap(Tiles[1]);
			Tap(Choose, "MyContinue");
			Assert.Equal(2, Kit.Field<ArrayList>(Current, "MyPrints").Count);
			Tap(Current, "MyContinue");
			// Button 1 gives the postcard its Greetings back option, as the order XML later shows.
			Kit.Tap((RenderControl)Kit.Field<ArrayList>(Current, "MyButtons")[1]);
			Type("MyUserName", " ");
			Assert.Same(Screen<object>("MyUserName"), Current);
			// Each detail gets its own field name as text, so the order can be checked field by
			// field.
			foreach (string Entry in new string[] { "MyUserName", "MyUserPhone", "MyUserEMail", "MyUserAddressFirstLine", "MyUserAddressTown", "MyUserAddressPostalCode" }) Type(Entry, Entry);
			// The summer code brings the total from 2.50 to the 2.25 checked below.
			Type("MyPromotionCode", "summer");
			Tap(Current, "MyAgree");
			Assert.True(BackAtTitle());

			PrintMedia Media = Screen<PrintMedia>("MyPrintMedia");
			Assert.Equal(3, Kit.Field<int>(Media, "MyNextPage"));
			XmlDocument Doc = new XmlDocument();
			Doc.Load(Path.Combine(AppSettings.ContentFolder + "Orders", Media.OrderId, "Order.xml"));
			XmlElement Order = Doc.DocumentElement;
			Assert.Equal("2.25", Order.GetAttribute("total"));
			Assert.Equal("MyUserAddressTown", ((XmlElement)Order["Customer"]).GetAttribute("town"));
			XmlNodeList Prints = Order.SelectNodes("Print");
			Assert.Equal("6x4 2  Postcard 1 Greetings back", Prints[0].Attributes["size"].Value + " " + Prints[0].Attributes["copies"].Value + " " + Prints[0].Attributes["option"].Value + " " + Prints[1].Attributes["size"].Value + " " + Prints[1].Attributes["copies"].Value + " " + Prints[1].Attributes["option"].Value);
			Assert.True(File.Exists(Path.Combine(AppSettings.ContentFolder + "Orders", Media.OrderId, Prints[1].Attributes["file"].Value)));
			// No copies remain once the order is placed.
			Assert.Equal(0, PrinterSettings.GetCopies(null, null));
		}

		[Fact]
		public void OnScreenKeysTypeIntoTheDetails()
		{
			Kit.Call(Form, "ShowPhotoMenu", MenuTypes.UserName);
			foreach (string Send in new string[] { "a", "Shift", "b", "Shift", "@", "_" })
			{
				// Each key control maps to the text it sends; the expected aB@_ shows Shift
				// changing only b.
				foreach (DictionaryEntry Key in Kit.Field<Hashtable>(Screen<Keyboard>("MyKeyboard"), "MyKeys")) if ((string)Key.Value == Send) Kit.Tap((RenderControl)Key.Key);
			}
			Assert.True(Kit.Pump(3000, () => Screen<TextEntryContainer>("MyUserName").Value == "aB@_"));
		}

		[Fact]
		public void EachChosenSizeWithOptionsIsAskedInTurn()
		{
			// An added book size with two options means two sizes need answers, the postcard first
			// and then the book, while the 6x4 asks nothing.
			PrintSize Book = new PrintSize() { Name = "Book", Type = IPrintSizeType.SocialBook, Time = "2 days", Options = new string[] { "Red", "Blue" } };
			PrinterSettings.PrintSizes.Add(Book);
			try
			{
				Choose(3, 0, 1);
				Choose(0, 0, 1);
				Choose(1, 1, 1);
				Kit.Call(Form, "MyPreviewImages_OnComplete", (object)null);
				SelectContainer Options = Screen<SelectContainer>("MyPrintSubOptions");
				Assert.Equal("Postcard", Options.Text);
				// Button 0 answers the postcard (Plain back) and button 1 the book (Blue), after
				// which the user name screen follows.
				Kit.Tap((RenderControl)Kit.Field<ArrayList>(Options, "MyButtons")[0]);
				Assert.Equal("Book, 2 days", Options.Text);
				Kit.Tap((RenderControl)Kit.Field<ArrayList>(Options, "MyButtons")[1]);
				Assert.Same(Screen<object>("MyUserName"), Current);
				string[] Answers = Screen<string[]>("PrintSubOptions");
				Assert.Equal("Plain back Blue", PrinterSettings.GetOptionText(Answers, (PrintSize)PrinterSettings.PrintSizes[1]) + " " + PrinterSettings.GetOptionText(Answers, Book));
			}
			finally
			{
				PrinterSettings.PrintSizes.Remove(Book);
			}
		}

		/// <summary>
		/// Earlier is a code given before Back from the agreement; a wrong code declined after it
		/// leaves no discount.
		/// </summary>
		[Theory]
		[InlineData(null, "", false, "$2.50")]
		[InlineData("summer", "wrong", true, "$2.50")]
		[InlineData(null, " Summer ", false, "$2.25")]
		public void APromotionCodeIsCheckedBeforeTheAgreement(string Earlier, string Code, bool Bad, string Total)
		{
			Choose(0, 0, 2);
			Choose(1, 1, 1);
			// Starting from the postal code handler leads straight to the promotion code.
			Kit.Call(Form, "MyUserAddressPostalCode_OnComplete", (object)null);
			if (Earlier != null)
			{
				Type("MyPromotionCode", Earlier);
				Tap(Screen<object>("MyToolbar"), "MyBack");
			}
			Type("MyPromotionCode", Code);
			Control BadCode = Screen<Control>("MyBadCode");
			// A bad code puts MyBadCode on the form; an empty code, or summer with other case and
			// spaces, is accepted without it.
			Assert.Equal(Bad, BadCode.Parent == Form);
			if (Bad)
			{
				// Yes goes back to the entry for another try; No declines and goes on to the
				// agreement without the discount, even though summer was given earlier.
				Tap(BadCode, "MyYes");
				Assert.Null(BadCode.Parent);
				Assert.Same(Screen<object>("MyPromotionCode"), Current);
				Type("MyPromotionCode", Code);
				Tap(BadCode, "MyNo");
			}
			PrintPhotoAgreement Agreement = Screen<PrintPhotoAgreement>("MyPrintPhotoAgreement");
			Assert.Same(Agreement, Current);
			// Two 6x4 copies and a postcard come to $2.50, or $2.25 with the promotion.
			Assert.EndsWith("Total " + Total, PrintMedia.GetOrderText(null, Agreement.HasPromotion));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void APinPrintWaitsForTheRightPin(bool Direct)
		{
			PrinterSettings.DirectPrintPin = "4321";
			Choose(2, 0, 1);
			Kit.Call(Form, "StartAgreement");
			// A PIN print goes from the agreement to the login instead of printing.
			Kit.Call(Form, "MyPrintPhotoAgreement_OnComplete", (object)null);
			LoginMenu Login = Screen<LoginMenu>("MyDirectPrintLogin");
			Assert.Same(Login, Current);
			Assert.Matches("^[0-9]{4}$", Login.CalcPin);
			RenderControl OK = Kit.Field<RenderControl[]>(Login, "MyKeys")[11];
			// A wrong five-digit PIN clears the entry and leaves the login current.
			Login.Pin = "99999";
			Kit.Tap(OK);
			Assert.Equal("", Login.Pin);
			Assert.Same(Login, Current);
			// Either the configured direct print PIN or the calculated four-digit one lets the
			// print go through.
			Login.Pin = Direct ? "4321" : Login.CalcPin;
			Kit.Tap(OK);
			Assert.True(BackAtTitle());
		}
	}
}
