// Stand-in for the photo library's printer settings: Content/PrinterSettings.xml, an element per
// setting and one PrintSize element per print size.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	public enum IPrintSizeType
	{
		Photo,
		PostCard,
		SocialBook,
		PinCodePrint
	}

	public class PrintSize
	{
		public string Name;
		public IPrintSizeType Type;
		public string Time;
		public string[] Options;
		double MyPrice;

		public double Price
		{
			get { return MyPrice; }
			set { MyPrice = value; }
		}

		public string GetName()
		{
			return Name;
		}
	}

	public class PrinterSettings
	{
		static XmlDocument MyDoc;
		static ArrayList MySizes;

		static string Filename
		{
			get { return AppSettings.ContentFolder + "PrinterSettings.xml"; }
		}

		static XmlElement Root
		{
			get
			{
				if (MyDoc == null) Load();
				return MyDoc.DocumentElement;
			}
		}

		static void Load()
		{
			XmlDocument Doc = new XmlDocument();
			Doc.Load(Filename);
			ArrayList Sizes = new ArrayList();
			foreach (XmlElement E in Doc.DocumentElement.SelectNodes("PrintSize"))
			{
				PrintSize Size = new PrintSize();
				Size.Name = E.GetAttribute("name");
				Size.Type = (IPrintSizeType)Enum.Parse(typeof(IPrintSizeType), E.GetAttribute("type"));
				Size.Price = double.Parse(E.GetAttribute("price"), CultureInfo.InvariantCulture);
				Size.Time = E.GetAttribute("time");
				XmlNodeList Options = E.SelectNodes("Option");
				Size.Options = new string[Options.Count];
				for (int i = 0; i < Options.Count; i++) Size.Options[i] = Options[i].InnerText;
				Sizes.Add(Size);
			}
			MySizes = Sizes;
			MyDoc = Doc;
		}

		/// <summary>
		/// Writes every setting and print size back to the settings file.
		/// </summary>
		public static void Save()
		{
			XmlElement R = Root;
			foreach (XmlNode Old in R.SelectNodes("PrintSize")) R.RemoveChild(Old);
			foreach (PrintSize Size in MySizes)
			{
				XmlElement E = MyDoc.CreateElement("PrintSize");
				E.SetAttribute("name", Size.Name);
				E.SetAttribute("type", Size.Type.ToString());
				E.SetAttribute("price", Size.Price.ToString(CultureInfo.InvariantCulture));
				E.SetAttribute("time", Size.Time);
				foreach (string Option in Size.Options) E.AppendChild(MyDoc.CreateElement("Option")).InnerText = Option;
				R.AppendChild(E);
			}
			MyDoc.Save(Filename);
		}

		static string Get(string Name)
		{
			XmlElement E = Root[Name];
			return (E == null) ? "" : E.InnerText;
		}

		static void Set(string Name, object Value)
		{
			XmlElement E = Root[Name] ?? (XmlElement)Root.AppendChild(MyDoc.CreateElement(Name));
			E.InnerText = Convert.ToString(Value, CultureInfo.InvariantCulture);
		}

		static double GetDouble(string Name)
		{
			double Value;
			return double.TryParse(Get(Name), NumberStyles.Float, CultureInfo.InvariantCulture, out Value) ? Value : 0;
		}

		public static ArrayList PrintSizes
		{
			get { if (MyDoc == null) Load(); return MySizes; }
		}

		public static string Printer { get { return Get("Printer"); } set { Set("Printer", value); } }
		public static string ReceiptPrinter { get { return Get("ReceiptPrinter"); } set { Set("ReceiptPrinter", value); } }
		public static string CurrencySymbol { get { return Get("CurrencySymbol"); } set { Set("CurrencySymbol", value); } }
		public static string PromotionCode { get { return Get("PromotionCode"); } set { Set("PromotionCode", value); } }
		public static int PromotionPercent { get { return Tools.ToInt(Get("PromotionPercent")); } set { Set("PromotionPercent", value); } }
		public static bool RequestUserDetails { get { return Get("RequestUserDetails") == "true"; } set { Set("RequestUserDetails", value ? "true" : "false"); } }
		public static bool RequestAgreement { get { return Get("RequestAgreement") == "true"; } set { Set("RequestAgreement", value ? "true" : "false"); } }
		public static bool AllowCopies { get { return Get("AllowCopies") == "true"; } set { Set("AllowCopies", value ? "true" : "false"); } }
		public static bool AllowPrintPhotos { get { return Get("AllowPrintPhotos") == "true"; } set { Set("AllowPrintPhotos", value ? "true" : "false"); } }
		public static bool AllowSaveAlbumPDF { get { return Get("AllowSaveAlbumPDF") == "true"; } set { Set("AllowSaveAlbumPDF", value ? "true" : "false"); } }
		/// <summary>
		/// 3: albums are printed to a PDF file in the order folder.
		/// </summary>
		public static int Type { get { return Tools.ToInt(Get("Type")); } set { Set("Type", value); } }
		public static string DirectPrintPin { get { return Get("DirectPrintPin"); } set { Set("DirectPrintPin", value); } }
		public static string CDBurnDrive { get { return Get("CDBurnDrive"); } set { Set("CDBurnDrive", value); } }
		public static double CDBurnPrice { get { return GetDouble("CDBurnPrice"); } set { Set("CDBurnPrice", value); } }
		public static double SaveAlbumPDFPrice { get { return GetDouble("SaveAlbumPDFPrice"); } set { Set("SaveAlbumPDFPrice", value); } }
		public static bool UsePhotosFolder { get { return Get("UsePhotosFolder") == "true"; } set { Set("UsePhotosFolder", value ? "true" : "false"); } }
		public static string PhotosFolder { get { return Get("PhotosFolder"); } set { Set("PhotosFolder", value); } }
		/// <summary>
		/// Each folder directly inside is an inserted drive.
		/// </summary>
		public static string DrivesFolder { get { return Get("DrivesFolder"); } set { Set("DrivesFolder", value); } }
		public static string BluetoothFolder { get { return Get("BluetoothFolder"); } set { Set("BluetoothFolder", value); } }

		/// <summary>
		/// Where the image editor keeps the edited copy of a photo.
		/// </summary>
		public static string GetEditFile(string Filename)
		{
			return AppSettings.ContentFolder + "Edits" + Path.DirectorySeparatorChar + ((uint)Filename.GetHashCode()).ToString("x8") + "-" + Path.GetFileName(Filename);
		}

		// Chosen prints: filled by the photo printing screens.

		public static void IClearCopies()
		{
		}

		public static bool HasSelectedType(IPrintSizeType Type)
		{
			return false;
		}

		public static int GetTotalOptions()
		{
			return 0;
		}

		public static PrintSize GetOption(int Index)
		{
			return null;
		}
	}
}
