// Stand-in for the kiosk framework's display list.
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client
{
	public class Display
	{
		public Rectangle Bounds;

		public static Display[] GetAllDisplays()
		{
			Screen[] Screens = Screen.AllScreens;
			Display[] Displays = new Display[Screens.Length];
			for (int i = 0; i < Screens.Length; i++)
			{
				Displays[i] = new Display();
				Displays[i].Bounds = Screens[i].Bounds;
			}
			return Displays;
		}
	}
}
