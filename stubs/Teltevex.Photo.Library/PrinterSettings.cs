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
		public double Price { get; set; }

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

		// Chosen prints: filled by the photo printing screens, one PrintChoice per photo and size.

		static ArrayList MyChosen = new ArrayList();

		public static void IClearCopies()
		{
			MyChosen.Clear();
		}

		/// <summary>
		/// The copies of a photo in a size; null stands for every photo, or every size.
		/// </summary>
		internal static int GetCopies(string Filename, PrintSize Size)
		{
			int Copies = 0;
			foreach (PrintChoice Choice in MyChosen) if ((Filename == null || Choice.Filename == Filename) && (Size == null || Choice.Size == Size)) Copies += Choice.Copies;
			return Copies;
		}

		/// <summary>
		/// Sets the copies of a photo in a size; 0 takes it out of the choice.
		/// </summary>
		internal static void SetCopies(string Filename, PrintSize Size, int Copies)
		{
			for (int i = MyChosen.Count - 1; i >= 0; i--)
			{
				PrintChoice Old = (PrintChoice)MyChosen[i];
				if (Old.Filename == Filename && Old.Size == Size) MyChosen.RemoveAt(i);
			}
			if (Copies <= 0) return;
			PrintChoice Choice = new PrintChoice();
			Choice.Filename = Filename;
			Choice.Size = Size;
			Choice.Copies = Copies;
			MyChosen.Add(Choice);
		}

		/// <summary>
		/// The chosen prints, size by size in the order of PrintSizes.
		/// </summary>
		internal static ArrayList GetChosen()
		{
			ArrayList List = new ArrayList();
			foreach (PrintSize Size in PrintSizes)
			{
				foreach (PrintChoice Choice in MyChosen) if (Choice.Size == Size) List.Add(Choice);
			}
			return List;
		}

		/// <summary>
		/// The chosen sizes, in the order of PrintSizes.
		/// </summary>
		static ArrayList GetSelectedSizes()
		{
			ArrayList List = new ArrayList();
			foreach (PrintChoice Choice in GetChosen()) if (!List.Contains(Choice.Size)) List.Add(Choice.Size);
			return List;
		}

		public static bool HasSelectedType(IPrintSizeType Type)
		{
			foreach (PrintSize Size in GetSelectedSizes()) if (Size.Type == Type) return true;
			return false;
		}

		/// <summary>
		/// The chosen sizes that have options: one answer is asked for each, in this order.
		/// </summary>
		static ArrayList GetOptionSizes()
		{
			ArrayList List = new ArrayList();
			foreach (PrintSize Size in GetSelectedSizes()) if (Size.Options.Length > 0) List.Add(Size);
			return List;
		}

		public static int GetTotalOptions()
		{
			return GetOptionSizes().Count;
		}

		public static PrintSize GetOption(int Index)
		{
			return (PrintSize)GetOptionSizes()[Index];
		}

		/// <summary>
		/// The answer given for the size's option, shown through Language when it starts with "~";
		/// "" when none was given.
		/// </summary>
		internal static string GetOptionText(string[] Options, PrintSize Size)
		{
			int Index = GetOptionSizes().IndexOf(Size);
			if (Options == null || Index < 0 || Index >= Options.Length || Options[Index] == null) return "";
			return Options[Index].StartsWith("~") ? Language.Get(Options[Index].Substring(1)) : Options[Index];
		}

		/// <summary>
		/// The price of the chosen prints; the promotion takes PromotionPercent off, rounded to cents.
		/// </summary>
		internal static double GetTotal(bool HasPromotion)
		{
			double Sum = 0;
			foreach (PrintChoice Choice in MyChosen) Sum += Choice.Size.Price * Choice.Copies;
			return HasPromotion ? Math.Round(Sum * (100 - PromotionPercent) / 100.0, 2, MidpointRounding.AwayFromZero) : Sum;
		}
	}

	internal class PrintChoice
	{
		public string Filename;
		public PrintSize Size;
		public int Copies;
	}
}
