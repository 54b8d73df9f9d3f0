// Stand-in for the kiosk framework's menu icons: blank placeholder pictures.
using System.Drawing;

namespace Teltevex.Client.GUI
{
	public class Tico
	{
		public static Image xControlPanel = Blank(Color.SteelBlue);
		public static Image xNotepad = Blank(Color.Khaki);
		public static Image xART8 = Blank(Color.Orange);
		public static Image xPaint = Blank(Color.Orchid);
		public static Image xCertificate = Blank(Color.Goldenrod);
		public static Image xPowerPoint = Blank(Color.Tomato);
		public static Image xInternet = Blank(Color.DeepSkyBlue);
		public static Image xDownload = Blank(Color.MediumSeaGreen);
		public static Image xWizard = Blank(Color.MediumPurple);
		public static Image xHelp = Blank(Color.CornflowerBlue);
		public static Image xExit = Blank(Color.IndianRed);

		static Image Blank(Color Colour)
		{
			Bitmap B = new Bitmap(32, 32);
			using (Graphics g = Graphics.FromImage(B))
			{
				g.Clear(Colour);
			}
			return B;
		}
	}
}
