// Stand-in for the photo library's printer settings dialog: every setting and each print size's price.
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	public class PrinterSettingsForm : SettingsForm
	{
		public PrinterSettingsForm() : base(Language.Get("PrinterSettings"))
		{
			foreach (string Name in new string[] { "Printer", "ReceiptPrinter", "CurrencySymbol", "PromotionCode", "PromotionPercent", "RequestUserDetails", "RequestAgreement", "AllowCopies", "AllowPrintPhotos", "AllowSaveAlbumPDF", "Type", "DirectPrintPin", "CDBurnDrive", "CDBurnPrice", "SaveAlbumPDFPrice", "UsePhotosFolder", "PhotosFolder", "DrivesFolder", "BluetoothFolder" })
			{
				AddSetting(typeof(PrinterSettings), Name, Language.Get("Setting" + Name));
			}
			foreach (PrintSize Size in PrinterSettings.PrintSizes)
			{
				AddSetting(Size, "Price", Language.Get("SettingPrice", Size.GetName()));
			}
		}
	}
}
