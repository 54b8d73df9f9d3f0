/*
 * Covers what an operator sets or sees: the printer settings dialog, the hidden PIN entry to the
 * control panel, the keyboard and menu settings, and the service reports. A modal dialog is
 * handled through an Application.Idle hook, which runs while the dialog's own message loop waits,
 * so a test can fill in and close a dialog that is opened inside a synchronous call. Settings that
 * a test changes are put back in finally blocks, and the printer settings file is saved as bytes
 * and written back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	public class OperatorTests
	{
		/// <summary>
		/// Acts on the dialog T once the program waits in it.
		/// </summary>
		static EventHandler OnDialog<T>(Action<Form> Act)
		{
			// Idle is declared before the lambda so the lambda can unhook itself; it unhooks on
			// the first idle with a T open, so Act runs once.
			EventHandler Idle = null;
			Idle = delegate
			{
				foreach (Form Open in Application.OpenForms)
				{
					if (!(Open is T)) continue;
					Application.Idle -= Idle;
					Act(Open);
					return;
				}
			};
			Application.Idle += Idle;
			return Idle;
		}

		static Control Named(Form Dialog, string Text, int Next)
		{
			// A control is found by a label's text plus an offset: Next 1 gives the control after
			// the label, 0 the control itself, and null comes back when no text matches.
			for (int i = 0; i < Dialog.Controls.Count; i++) if (Dialog.Controls[i].Text == Text) return Dialog.Controls[i + Next];
			return null;
		}

		static void Reload()
		{
			// Clearing the private static MyDoc makes the next read come from the file, so the
			// assertions see what was written to disk.
			typeof(PrinterSettings).GetField("MyDoc", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PrinterSettingsKeptOnOKAreReadAgain(bool OK)
		{
			string Settings = AppSettings.ContentFolder + "PrinterSettings.xml";
			// The whole file is kept so finally can restore it whether or not the dialog saved.
			byte[] Saved = File.ReadAllBytes(Settings);
			string Symbol = PrinterSettings.CurrencySymbol;
			PrintSize Size = (PrintSize)PrinterSettings.PrintSizes[0];
			double Price = Size.Price;
			int Percent = PrinterSettings.PromotionPercent;
			EventHandler Idle = null;
			try
			{
				using (PhotosLiveForm Form = Kit.Open())
				{
					Idle = OnDialog<PrinterSettingsForm>(delegate(Form Dialog)
					{
						Named(Dialog, Language.Get("SettingCurrencySymbol"), 1).Text = "£";
						Named(Dialog, Language.Get("SettingPrice", Size.GetName()), 1).Text = "0.65";
						// This value is beyond int range, and the percent is expected to stay
						// unchanged even on OK.
						Named(Dialog, Language.Get("SettingPromotionPercent"), 1).Text = "99999999999";
						Dialog.DialogResult = OK ? DialogResult.OK : DialogResult.Cancel;
					});
					// The menu press opens the dialog; the Idle hook fills it in and sets
					// DialogResult, which closes it.
					Form.OnMenuPress(new MenuItem("Printer Settings"), EventArgs.Empty);
				}
				Reload();
				Assert.Equal(OK ? "£" : Symbol, PrinterSettings.CurrencySymbol);
				Assert.Equal(OK ? 0.65 : Price, ((PrintSize)PrinterSettings.PrintSizes[0]).Price);
				Assert.Equal(Percent, PrinterSettings.PromotionPercent);
			}
			finally
			{
				// Also unhooks Idle when the dialog never opened.
				Application.Idle -= Idle;
				File.WriteAllBytes(Settings, Saved);
				Reload();
			}
		}

		[Theory]
		[InlineData("1234", true)]
		[InlineData("4321", false)]
		public void ThreeTapsAndThePinOpenThePanelWhoseQuitCloses(string Pin, bool Quits)
		{
			using (PhotosLiveForm Form = Kit.Open())
			{
				for (int i = 0; i < 3; i++) Kit.Tap(Form, Form.Width / 2, 5);
				RenderControl[] Keys = Kit.Field<RenderControl[]>(Kit.Field(Form, "MyPinPad"), "MyKeys");
				// Keys 0 to 8 are the digits 1 to 9, key 10 is 0 and key 11 enters the PIN.
				foreach (char Digit in Pin) Kit.Tap(Keys[Digit == '0' ? 10 : Digit - '1']);
				// Hooked before the PIN is entered, so Quit is clicked as soon as the panel opens;
				// with the wrong PIN no panel opens and the form stays undisposed.
				EventHandler Idle = OnDialog<ControlPanel>(delegate(Form Panel) { ((IButtonControl)Named(Panel, "Quit", 0)).PerformClick(); });
				Kit.Tap(Keys[11]);
				Application.Idle -= Idle;
				Assert.Equal(Quits, Form.IsDisposed);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void KeyboardAndMenuFollowTheirSettings(bool On)
		{
			using (PhotosLiveForm Form = Kit.Open())
			{
				try
				{
					AppSettings.TouchKeyboard = On;
					AppSettings.MenuLock = !On;
					Kit.Call(Form, "ShowAlbumMenu", MenuTypes.UserName);
					Assert.Equal(On, Kit.Field<Control>(Form, "MyKeyboard").Visible);
					// The keyboard takes room: the user name screen is shorter than the media
					// screen only while it shows.
					Assert.Equal(On, Kit.Field<Control>(Form, "MyUserName").Height < Kit.Field<Control>(Form, "MyInsertMedia").Height);
					Assert.Equal(On, Form.ContextMenu != null);
				}
				finally
				{
					AppSettings.TouchKeyboard = true;
					AppSettings.MenuLock = false;
				}
			}
		}

		[Fact]
		public void ReportsNameTheScreensAtTheFirstTickAndOnUpdate()
		{
			string Service = AppSettings.ContentFolder + "Service" + Path.DirectorySeparatorChar;
			if (Directory.Exists(Service)) Directory.Delete(Service, true);
			using (PhotosLiveForm Form = Kit.Open())
			{
				Kit.Tap(Kit.Field<Control>(Form, "MyAttract"), 10, 300);
				PhotoClient.Start();
				Assert.Contains("value=\"InsertMedia\"", Report(Service, 1));
				Kit.Call(Form, "MyToolbar_OnBack", Form);
				// A command file named update.xml in Commands brings the second report, which
				// counts one Title visit and no longer names InsertMedia.
				File.WriteAllText(Service + "Commands" + Path.DirectorySeparatorChar + "update.xml", "<update />");
				string Second = Report(Service, 2);
				Assert.Contains("value=\"Title\" count=\"1\"", Second);
				Assert.DoesNotContain("InsertMedia", Second);
				PhotoClient.AddError("Burn", "no disc", true);
				PhotoClient.Stop();
				Assert.False(Kit.Field<UserClient>(typeof(PhotoClient), "User").IsLoggedIn);
				Assert.Contains(" ! Burn: no disc", File.ReadAllText(Service + "Errors.log"));
			}
			Directory.Delete(Service, true);
		}

		static string Report(string Service, int Count)
		{
			string[] Files = null;
			// Files is assigned inside the condition, so it holds the listing that passed; sorted
			// by name, index Count-1 is the Count-th report.
			Assert.True(Kit.Pump(3000, () => Directory.Exists(Service + "Reports") && (Files = Directory.GetFiles(Service + "Reports")).Length >= Count));
			Array.Sort(Files);
			return File.ReadAllText(Files[Count - 1]);
		}
	}
}
