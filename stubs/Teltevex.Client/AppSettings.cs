// Stand-in for the kiosk framework's application settings, kept with Reg.
using System;
using System.Drawing;
using System.IO;

namespace Teltevex.Client
{
	public enum PinpadPositions
	{
		Top
	}

	public class AppSettings
	{
		public static event SimpleEventHandler OnMenuLockChanged;
		public static event SimpleEventHandler OnTouchKeyboardChanged;

		/// <summary>
		/// The Content folder beside the program; ends with a separator, so callers join names to
		/// it directly.
		/// </summary>
		public static string ContentFolder = Path.Combine(Path.GetDirectoryName(typeof(AppSettings).Assembly.Location), "Content") + Path.DirectorySeparatorChar;
		public static string AppName = "PhotosLive";
		public static PinpadPositions PinpadPosition = PinpadPositions.Top;
		static Image MyLogoBlack;

		static bool ReadBool(string Name, bool Default)
		{
			string Value = Reg.Read(Name);
			return (Value == null) ? Default : (Value == "1");
		}

		static void WriteBool(string Name, bool Value)
		{
			Reg.Write(Name, Value ? "1" : "0");
		}

		public static bool AutoUpdate
		{
			get { return ReadBool("AutoUpdate", false); }
			set { WriteBool("AutoUpdate", value); }
		}

		public static bool ConfirmExit
		{
			get { return ReadBool("ConfirmExit", true); }
			set { WriteBool("ConfirmExit", value); }
		}

		public static bool MenuLock
		{
			get { return ReadBool("MenuLock", false); }
			set
			{
				WriteBool("MenuLock", value);
				if (OnMenuLockChanged != null) OnMenuLockChanged(null);
			}
		}

		public static bool TouchKeyboard
		{
			get { return ReadBool("TouchKeyboard", true); }
			set
			{
				WriteBool("TouchKeyboard", value);
				if (OnTouchKeyboardChanged != null) OnTouchKeyboardChanged(null);
			}
		}

		/// <summary>
		/// Seconds without a touch before a session returns to the title; 0 turns it off.
		/// </summary>
		public static int Timeout
		{
			get { string Value = Reg.Read("Timeout"); return (Value == null) ? 60 : Tools.ToInt(Value); }
			set { Reg.Write("Timeout", value.ToString()); }
		}

		public static string OperatorPin
		{
			get { return Reg.Read("OperatorPin") ?? "1234"; }
			set { Reg.Write("OperatorPin", value); }
		}

		/// <summary>
		/// Placeholder logo: the program's name in black on white.
		/// </summary>
		public static Image LogoBlack
		{
			get
			{
				if (MyLogoBlack == null)
				{
					Bitmap Logo = new Bitmap(400, 60);
					using (Graphics g = Graphics.FromImage(Logo))
					using (Font F = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Bold, GraphicsUnit.Pixel))
					{
						g.Clear(Color.White);
						g.DrawString(AppName, F, Brushes.Black, 4, 4);
					}
					MyLogoBlack = Logo;
				}
				return MyLogoBlack;
			}
		}
	}
}
