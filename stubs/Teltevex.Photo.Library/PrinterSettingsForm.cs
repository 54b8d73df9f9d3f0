// Stand-in for the photo library's printer settings dialog.
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	public class PrinterSettingsForm : SettingsForm
	{
		public PrinterSettingsForm() : base("Printer Settings")
		{
		}
	}
}
