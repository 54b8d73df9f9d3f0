// Stand-in for the photo library's printing screen: prints an order and its receipt.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;

namespace Teltevex.Photo.Library
{
	public partial class PrintMedia : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public string OrderId;

		/// <summary>
		/// The PDF file of the album printed last.
		/// </summary>
		public static string LastAlbum;

		/// <summary>
		/// The order id made last, for the agreement screens.
		/// </summary>
		internal static string CurrentOrderId;

		HelpText MyHelp = new HelpText();
		ArrayList MyPages;
		int MyNextPage;

		public PrintMedia()
		{
			Text = Language.Get("PrintingTitle");
			MyHelp.Text = Language.Get("PrintingHelp");
			AddRenderControl(MyHelp);
		}

		/// <summary>
		/// A new order id from the date and time, never the one made before.
		/// </summary>
		public void SetOrderDate()
		{
			string Id;
			do Id = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"); while (Id == CurrentOrderId);
			OrderId = CurrentOrderId = Id;
		}

		/// <summary>
		/// The order's folder in Orders, the lab upload stand-in; made when missing.
		/// </summary>
		internal string OrderFolder
		{
			get { return Directory.CreateDirectory(Path.Combine(AppSettings.ContentFolder + "Orders", OrderId)).FullName; }
		}

		/// <summary>
		/// The file that is printed for a photo: its edited copy where one exists.
		/// </summary>
		internal static string GetPrintFile(string Filename)
		{
			string Edit = PrinterSettings.GetEditFile(Filename).Replace('\\', Path.DirectorySeparatorChar);
			return File.Exists(Edit) ? Edit : Filename.Replace('\\', Path.DirectorySeparatorChar);
		}

		internal static string Money(double Value)
		{
			return PrinterSettings.CurrencySymbol + Tools.ToMoney(Value);
		}

		/// <summary>
		/// The chosen prints size by size with their prices, the promotion and the total.
		/// </summary>
		internal static string GetOrderText(string[] Options, bool HasPromotion)
		{
			StringBuilder Text = new StringBuilder();
			foreach (PrintSize Size in PrinterSettings.PrintSizes)
			{
				int Copies = PrinterSettings.GetCopies(null, Size);
				if (Copies == 0) continue;
				string Option = PrinterSettings.GetOptionText(Options, Size);
				Text.AppendLine(Language.Get("OrderLine", Copies, Size.GetName() + (Option.Length > 0 ? " (" + Option + ")" : ""), Money(Size.Price), Money(Size.Price * Copies)));
			}
			if (HasPromotion) Text.AppendLine(Language.Get("OrderPromotion", PrinterSettings.PromotionPercent, Money(PrinterSettings.GetTotal(false) - PrinterSettings.GetTotal(true))));
			return Text.Append(Language.Get("ReceiptTotal") + " " + Money(PrinterSettings.GetTotal(HasPromotion))).ToString();
		}

		/// <summary>
		/// The order document with the customer; Write saves it in the order folder.
		/// </summary>
		internal XmlDocument NewOrder(string Name, string Phone, string EMail, string Address, string Town, string PostalCode, double Total, bool HasPromotion)
		{
			XmlDocument Doc = new XmlDocument();
			XmlElement Order = (XmlElement)Doc.AppendChild(Doc.CreateElement("Order"));
			Order.SetAttribute("id", OrderId);
			Order.SetAttribute("date", DateTime.Now.ToString("s"));
			Order.SetAttribute("total", Tools.ToMoney(Total));
			if (HasPromotion) Order.SetAttribute("promotion", PrinterSettings.PromotionPercent + "%");
			XmlElement Customer = (XmlElement)Order.AppendChild(Doc.CreateElement("Customer"));
			string[] Names = { "name", Name, "phone", Phone, "email", EMail, "address", Address, "town", Town, "postcode", PostalCode };
			for (int i = 0; i < Names.Length; i += 2) Customer.SetAttribute(Names[i], Names[i + 1] ?? "");
			return Doc;
		}

		internal string GetReceipt(string Name, string Phone, string OrderText)
		{
			return Language.Get("ReceiptOrder", OrderId) + "\n" + Name + "\n" + Phone + "\n\n" + OrderText + "\n\n" + Language.Get("ReceiptFooter") + "\n" + DateTime.Now.ToString("g");
		}

		/// <summary>
		/// Writes the order with its photos to the order folder and empties the choice, then prints
		/// every chosen copy and the receipt; OnComplete follows from a worker thread.
		/// </summary>
		public void Start(string[] Options, string Name, string Phone, string EMail, string Address, string Town, string PostalCode, bool HasPromotion)
		{
			Update();
			string Folder = OrderFolder;
			XmlDocument Doc = NewOrder(Name, Phone, EMail, Address, Town, PostalCode, PrinterSettings.GetTotal(HasPromotion), HasPromotion);
			ArrayList Pages = new ArrayList();
			ArrayList Chosen = PrinterSettings.GetChosen();
			for (int i = 0; i < Chosen.Count; i++)
			{
				PrintChoice Choice = (PrintChoice)Chosen[i];
				string Source = GetPrintFile(Choice.Filename);
				string Copy = Path.Combine(Folder, (i + 1) + "-" + Path.GetFileName(Source));
				File.Copy(Source, Copy, true);
				string Option = PrinterSettings.GetOptionText(Options, Choice.Size);
				XmlElement Print = (XmlElement)Doc.DocumentElement.AppendChild(Doc.CreateElement("Print"));
				string[] Values = { "file", Path.GetFileName(Copy), "size", Choice.Size.GetName(), "copies", Choice.Copies.ToString(), "option", Option, "price", Tools.ToMoney(Choice.Size.Price) };
				for (int v = 0; v < Values.Length; v += 2) Print.SetAttribute(Values[v], Values[v + 1]);
				for (int c = 0; c < Choice.Copies; c++) Pages.Add(new string[] { Copy, Option });
			}
			Doc.Save(Path.Combine(Folder, "Order.xml"));
			string Receipt = GetReceipt(Name, Phone, GetOrderText(Options, HasPromotion));
			PrinterSettings.IClearCopies();
			new Thread(delegate()
			{
				PrintPages(PrinterSettings.Printer, Pages);
				PrintReceipt(Receipt);
				Finish();
			}).Start();
		}

		internal void Finish()
		{
			if (OnComplete != null) OnComplete(this);
		}

		/// <summary>
		/// Gives the PIN worked out from the order id; Print prints a receipt carrying the order and
		/// the PIN.
		/// </summary>
		public string PinReceipt(string[] Options, string Name, string Phone, bool Print)
		{
			int Pin = 0;
			foreach (char C in OrderId) Pin = (Pin * 31 + C) % 10000;
			if (Print) PrintReceipt(GetReceipt(Name, Phone, GetOrderText(Options, false)) + "\n" + Language.Get("ReceiptPin", Pin.ToString("0000")));
			return Pin.ToString("0000");
		}

		/// <summary>
		/// Prints the text on the receipt printer, unless it is empty or "none".
		/// </summary>
		internal void PrintReceipt(string Text)
		{
			string Printer = PrinterSettings.ReceiptPrinter;
			if (!String.IsNullOrEmpty(Printer) && Printer.ToLower() != "none") PrintPages(Printer, new ArrayList(new object[] { new string[] { null, Text } }));
		}

		/// <summary>
		/// One page per entry { picture file or null, text }: the picture fitted on the page with
		/// its text, or the text alone. Failures are logged, not raised.
		/// </summary>
		internal void PrintPages(string Printer, ArrayList Pages)
		{
			if (Pages.Count == 0) return;
			try
			{
				MyPages = Pages;
				MyNextPage = 0;
				PrintDocument Doc = new PrintDocument();
				Doc.DocumentName = "Order " + OrderId;
				Doc.PrinterSettings.PrinterName = Printer;
				Doc.PrintPage += new PrintPageEventHandler(Doc_PrintPage);
				Doc.Print();
			}
			catch (Exception Ex)
			{
				Errors.AddError("Print", Printer + ": " + Ex.Message, true);
			}
		}

		void Doc_PrintPage(object Sender, PrintPageEventArgs e)
		{
			string[] Page = (string[])MyPages[MyNextPage++];
			Rectangle R = e.MarginBounds;
			// Mono's printer places text in points, so the page is drawn in points scaled to
			// hundredths of an inch, where text, lines and pictures land alike. Mono hands every
			// page the same Graphics, so the scale is set afresh rather than added to the last.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			e.Graphics.ResetTransform();
			e.Graphics.ScaleTransform(0.72f, 0.72f);
			using (Font F = new Font(FontFamily.GenericSansSerif, 12))
			{
				if (Page[0] == null) e.Graphics.DrawString(Page[1], F, Brushes.Black, R);
				else
				{
					int Caption = String.IsNullOrEmpty(Page[1]) ? 0 : F.Height * 2;
					using (Image Photo = new Bitmap(Page[0]))
					{
						if ((Photo.Width > Photo.Height) != (R.Width > R.Height)) Photo.RotateFlip(RotateFlipType.Rotate90FlipNone);
						Teltevex.Client.GUI.Art.DrawImageInMiddle(e.Graphics, Photo, new Rectangle(R.Left, R.Top + Caption, R.Width, R.Height - Caption), 0);
					}
					// The caption goes above the photo, across the page.
					e.Graphics.DrawString(Page[1], F, Brushes.Black, R, Teltevex.Client.GUI.Art.SCFormat);
				}
			}
			e.HasMorePages = MyNextPage < MyPages.Count;
		}

		protected override void OnResize(EventArgs e)
		{
			MyHelp.Bounds = new Rectangle(Style.DefaultMargin, Height / 3, Math.Max(Width - Style.DefaultMargin * 2, 1), Height / 3);
			base.OnResize(e);
		}
	}
}
