/*
 * Drives a screen that writes the photos and videos marked for burning onto one or more CDs, then
 * prints a receipt if a receipt printer is set. Start runs Run on a new thread. Run counts the
 * discs and, for each one, waits for a blank disc, adds files in order until 660 MB would be
 * passed, and records. Progress is shown through MyHelp and MyProgress. Stop sets the shared
 * Stopped flag, and Run checks it between waits and file additions to cancel and dispose the
 * current disc. Runs that finish, fail or find no drive end in Complete, which raises OnComplete.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;

namespace Teltevex.PhotosLive
{
	public class Burner : RenderContainer
	{
		/// <summary>
		/// Raised by Complete after its message has been shown for two seconds. A run ended through
		/// Stop returns without raising it.
		/// </summary>
		public event SimpleEventHandler OnComplete;
		[DllImport("kernel32.dll")]
		static extern uint GetLogicalDriveStrings(uint nBufferLength, [Out] char[] lpBuffer);
		string MyTemp = null;
		HelpText MyHelp = new HelpText();
		Progress MyProgress = new Progress();
		/// <summary>
		/// Backing field of Stopped. It is written from the caller's thread through Stop and read
		/// by the burn thread.
		/// </summary>
		bool MyStopped = false;

		/// <summary>
		/// Set at the start of Run and used both as the loop bound and for the receipt's disc count
		/// and total.
		/// </summary>
		private int CDs = 0;

		public Burner()
		{
			this.Text = Language.Get("CDBurnTitle");
			AddRenderControl(MyProgress);
			AddRenderControl(MyHelp);
		}
		/// <summary>
		/// Returns false for an empty name or for "none" in any letter case, such as "None".
		/// </summary>
		private bool PrintReceipt()
		{
			return (!string.IsNullOrEmpty(PrinterSettings.ReceiptPrinter) && PrinterSettings.ReceiptPrinter.ToLower() != "none");
		}
		private void Receipt()
		{
			if (PrintReceipt())
			{
				System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();
				doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.Doc_PrintPage);
				doc.PrinterSettings.PrinterName = PrinterSettings.ReceiptPrinter;
				doc.Print();
			}
		}
		/// <summary>
		/// Draws the receipt from the top down, with Y as the top of the next item. A margin width
		/// of 400 gives a logo band 40 high, PaddingY 20 and a title font of 30; after that,
		/// PaddingY is 10 and is also the body font size.
		/// </summary>
		private void Doc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Style.DrawLogo(e.Graphics, new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, (int)(e.MarginBounds.Width * 0.1)), AppSettings.LogoBlack);
			int PaddingY = (int)(e.MarginBounds.Width * 0.05);
			int Y = e.MarginBounds.Top + (int)(e.MarginBounds.Width * 0.1);

			Y += PaddingY;
			
			Font font = Style.GetFont(PaddingY * 1.5f);
			string title = Language.Get("TotalCds", CDs);
			SizeF size = e.Graphics.MeasureString(title, font, e.MarginBounds.Width, Art.SFormat);
			e.Graphics.DrawString(title, font, Brushes.Black, e.MarginBounds.Left, Y, Art.SFormat);
			// The halved padding spaces the body lines and sets their font size further down.
			PaddingY /= 2;
			Y += (int)size.Height;
			Y += PaddingY;

			font = Style.GetFont(PaddingY * 1f);

			int photos = Images.CountBurn;
			size = e.Graphics.MeasureString(Language.Get("TotalPhotos", photos), font, e.MarginBounds.Width, Art.SFormat);
			e.Graphics.DrawString(Language.Get("TotalPhotos", photos), font, Brushes.Black, e.MarginBounds.Left, Y, Art.SFormat);
			Y += PaddingY + (int)size.Height;

			string amount = null;
			double price = PrinterSettings.CDBurnPrice;
			// The price lines appear only for a positive price. The total is price times CDs, so
			// 2.50 with 3 discs shows 7.50.
			if (price > 0)
			{
				amount = PrinterSettings.CurrencySymbol + Tools.ToMoney((float)price);
				size = e.Graphics.MeasureString(Language.Get("ReceiptPrice") + " - " + amount + " " + Language.Get("EachCD"), font, e.MarginBounds.Width, Art.SFormat);
				e.Graphics.DrawString(Language.Get("ReceiptPrice") + " - " + amount + " " + Language.Get("EachCD"), font, Brushes.Black, e.MarginBounds.Left, Y, Art.SFormat);
				Y += PaddingY + (int)size.Height;

				amount = PrinterSettings.CurrencySymbol + Tools.ToMoney(price * CDs);
				size = e.Graphics.MeasureString(Language.Get("ReceiptTotal") + " - " + amount, font, e.MarginBounds.Width, Art.SFormat);
				e.Graphics.DrawString(Language.Get("ReceiptTotal") + " - " + amount, font, Brushes.Black, e.MarginBounds.Left, Y, Art.SFormat);
				Y += PaddingY + (int)size.Height;
			}

			e.Graphics.DrawLine(Pens.Gray, e.MarginBounds.Left, Y, e.MarginBounds.Right, Y);
			Y += PaddingY;

			// The footer is skipped when its translation is empty, and it is drawn inside a box
			// the width of the margins.
			if (!string.IsNullOrEmpty(Language.Get("ReceiptFooter")))
			{
				size = e.Graphics.MeasureString(Language.Get("ReceiptFooter"), font, e.MarginBounds.Width, Art.SFormat);
				e.Graphics.DrawString(Language.Get("ReceiptFooter"), font, Brushes.Black, new Rectangle(e.MarginBounds.Left, Y, e.MarginBounds.Width, (int)size.Height + 2), Art.SCFormat);
				Y += PaddingY + (int)size.Height;
			}
			e.Graphics.DrawLine(Pens.Gray, e.MarginBounds.Left, Y, e.MarginBounds.Right, Y);
			Y += PaddingY;

			string today = DateTime.Now.Date.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString();
			size = e.Graphics.MeasureString(today, font, e.MarginBounds.Width, Art.SFormat);
			e.Graphics.DrawString(today, font, Brushes.Black, new Rectangle(e.MarginBounds.Left, Y, e.MarginBounds.Width, (int)size.Height + 2), Art.SCFormat);
			Y += PaddingY + (int)size.Height;
	

		}


		/// <summary>
		/// Built from ContentFolder on the first read and cached in MyTemp afterwards.
		/// </summary>
		private string Temp
		{
			get
			{
				if (MyTemp == null)
				{
					MyTemp = AppSettings.ContentFolder + @"Temp Images\";
				}
				return MyTemp;
			}
		}
	

		/// <summary>
		/// Centres a panel 400 plus two margins wide and five bars tall. Help text sits one bar
		/// below the top, two bars tall. The progress bar sits at the bottom, inset an extra 50
		/// pixels on each side.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int Width=400 + (2*Style.DefaultMargin);
			int Height=Style.DefaultBarHeight*5;

			InnerBounds = new Rectangle((this.Width - Width) / 2, (this.Height - Height) / 2, Width, Height);
			MyHelp.Bounds = new Rectangle(InnerBounds.Left + Style.DefaultMargin, InnerBounds.Top + Style.DefaultMargin+Style.DefaultBarHeight, InnerBounds.Width - Style.DefaultMargin- Style.DefaultMargin, Style.DefaultBarHeight *2);
			MyProgress.Bounds = new Rectangle(InnerBounds.Left + Style.DefaultMargin +50, InnerBounds.Bottom - Style.DefaultMargin - Style.DefaultBarHeight, InnerBounds.Width - Style.DefaultMargin - Style.DefaultMargin-100, Style.DefaultBarHeight);

			base.OnResize(e);
		}

		/// <summary>
		/// Resets progress and the stop flag, then runs Run on its own thread so the screen keeps
		/// responding. Each call starts another thread.
		/// </summary>
		public void Start()
		{
			MyProgress.Percent = 0;
			this.MyStopped = false;
			ThreadStart t = new ThreadStart(Run);
			Thread thread = new Thread(t);
			thread.Start();
		}
		public void Stop()
		{
			if (!this.Stopped)
			{
				Console.WriteLine("Stop");
				this.Stopped = true;
			}
		}
		public bool Stopped
		{
			get
			{
				return MyStopped;
			}
			// Pumps pending messages and clears the progress bar whenever the flag is set.
			set
			{
				MyStopped = value;
				Application.DoEvents();
				MyProgress.Percent = 0;
			}
		}
		/// <summary>
		/// Runs on the burn thread, and the two-second sleep keeps the message on screen before
		/// OnComplete fires.
		/// </summary>
		private void Complete(string Message)
		{
			MyHelp.Text = Message;
			Invalidate();
			Thread.Sleep(2000);
			if (OnComplete != null) OnComplete(this);
		}
		private void Run()
		{
			// Discs are counted as the loop below fills them, 660 MB each in order, so three files of
			// 400 MB give 3 discs and none gives none. The receipt is charged on this count, not on
			// the discs actually written.
			CDs = Images.GetBurnCDs(660);
			MyHelp.Text = Language.Get("CDBurnWait");
			Invalidate();
			Console.WriteLine("Burn Media");

			XPBurn.XPBurnCD cd = null;
			try
			{
				int Count = 0;
				float MB = 0;
				Console.WriteLine("CDs " + this.CDs);
				for (int f = 0; f < this.CDs; f++)
				{
					// A new recorder object is made for each disc, with its block progress wired
					// to the progress bar.
					cd = new XPBurn.XPBurnCD(PrinterSettings.CDBurnDrive);
					cd.BlockProgress +=new XPBurn.NotifyCDProgress(CD_BlockProgress);

					if (cd.RecorderDrives.Count == 0)
					{
						cd.Dispose();
						Complete(Language.Get("CDBurnNotFound"));
						return;
					}

					// The root path lets Directory.Exists below tell whether the inserted disc
					// already holds files.
					string CD_Drive = GetLetter(cd.BurnerDrive);
					Console.WriteLine("Burn to " + CD_Drive);
					MB = 0;
					if (this.CDs > 1)
					{
						MyHelp.Text = Language.Get("CDBurnManyHelp", (f + 1), this.CDs);
					}
					else
					{
						MyHelp.Text = Language.Get("CDBurnOneHelp");
					}
					Invalidate();
					Application.DoEvents();
					// Polls every 500 ms until MediaInfo reports a blank disc; a disc with files is
					// ejected. Exceptions while polling are ignored and polling goes on.
					while (true)
					{
						if (this.Stopped)
						{
							cd.Cancel = true;
							cd.Dispose();
							return;
						}
						Application.DoEvents();
						Thread.Sleep(500);
						try
						{
							if (cd.MediaInfo.isBlank) break;
							if (Directory.Exists(CD_Drive))
							{
								cd.Eject();
							}
						}
						catch
						{
						}
					}
					if (this.CDs > 1)
					{
						MyHelp.Text = Language.Get("CDBurnManyBurningHelp", (f + 1), this.CDs);
					}
					else
					{
						MyHelp.Text = Language.Get("CDBurnOneBurningHelp");
					}
					Invalidate();
					Application.DoEvents();

					// Count carries over between discs, so each disc starts where the last one
					// stopped. Indexes past Images.Count address videos: with 10 images, Count 12
					// is video 2.
					do
					{
						PhotoImage Image;
						if (Count >= Images.Count)
						{
							Image = Images.GetVideo(Count - Images.Count);
						}
						else
						{
							Image = Images.Get(Count);
						}
						// Items not marked for burning are passed over but still advance Count.
						if (Image.Burn)
						{
							string Extension=Path.GetExtension( Image.Filename);
							string Edit = PrinterSettings.GetEditFile(Image.Filename);
							string File;
							if (System.IO.File.Exists(Edit))
							{
                                File = Edit;
							}
							else
							{
								File=Image.Filename;
							}

							FileInfo file = new FileInfo(File);
							// A file that would take this disc past 660 MB ends the disc without
							// being counted, so the next disc starts with it.
							if (MB + (file.Length / 1024f / 1024f) > 660)
							{
								break;
							}
							try
							{
								cd.AddFile(File, Path.GetFileName(File));
								// MB grows only after a successful add. A failed add is logged and
								// the file skipped.
								MB += (file.Length / 1024f / 1024f);
							}
							catch (Exception e)
							{
								Console.WriteLine(e);
							}
						}
						Count++;

						Application.DoEvents();
						if (this.Stopped)
						{
							cd.Cancel = true;
							cd.Dispose();
							return;
						}
					} while ((Count < (Images.Count + Images.CountVideos)) && (MB < 660));

					Console.WriteLine("Photos added");
					// If nothing was added, nothing is recorded and the burn fails without a receipt:
					// a file larger than a disc would stop every later disc too.
					if (MB > 0)
					{
						Console.WriteLine("Record disk");
						cd.RecordDisc(false, true);
						// Polls every 100 ms until recording ends, and cancels if Stop was called
						// meanwhile.
						while (cd.IsBurning)
						{
							Application.DoEvents();
							Thread.Sleep(100);
							if (this.Stopped)
							{
								cd.Cancel = true;
								cd.Dispose();
								return;
							}
						}

						// A recording error ends the whole run, so later discs are not attempted.
						if (cd.HasError)
						{
							Console.WriteLine("Burn failed");
							Complete(Language.Get("CDBurnFailed") + " " + cd.Error);
							cd.Cancel = true;
							cd.Dispose();
							return;
						}
						Console.WriteLine("Burn complete");
						MyHelp.Text = Language.Get("CDBurnSuccess");
						cd.Dispose();
						// Set to 100 here because block progress stops at 95.
						MyProgress.Percent = 100;
						Invalidate();
						Thread.Sleep(1000);
					}
					else
					{
						cd.Dispose();
						Complete(Language.Get("CDBurnFailed"));
						return;
					}

				}
				// Reached only when every disc has been recorded, because failure paths inside the
				// loop return first.
				Receipt();
			}
			catch (Exception e)
			{
				PhotoClient.AddError("Burn Pictures", e.Message, false);
				MyHelp.Text = Language.Get("CDBurnFailed");
				if (cd != null) cd.Dispose();
				Invalidate();
				Thread.Sleep(2000);
			}
			if (PrintReceipt())
			{
				Complete(Language.Get("CDBurnThankyouReceipt"));
			}
			else
			{
				Complete(Language.Get("CDBurnThankyou"));
			}
		}
		private void CD_BlockProgress(int nCompletedSteps, int nTotalSteps)
		{
			// Scales to 0 to 95 with integer division: 50 of 200 steps gives 4750 / 200 = 23.
			MyProgress.Percent = 95 * nCompletedSteps / nTotalSteps;
		}
		/// <summary>
		/// If the name ends in a digit n, returns the root of the nth CD-ROM drive counting from 0.
		/// Only that last digit is read, and the first CD-ROM drive is the fallback. With CD drives
		/// D:\ and F:\, "Drive1" gives F:\. Any other name is completed to a root, so "E" becomes
		/// "E:\".
		/// </summary>
		private string GetLetter(string Name)
		{
			if (char.IsDigit(Name, Name.Length - 1))
			{
				int DesiredCDDrive = Convert.ToInt32(Name[Name.Length - 1].ToString());
				// Iterate through logical drives  
				string[] strDrives = System.Environment.GetLogicalDrives();

				int CDDrive = 0;
				for (int I = 0; I < strDrives.Length; I++)
				{
					// Check to see if specific drive is CD  
					DriveInfo DI = new DriveInfo(strDrives[I]);
					if (DI.DriveType == DriveType.CDRom)
					{
						// Records the first CD-ROM drive as the fallback in case n is beyond the
						// number of CD-ROM drives.
						if (CDDrive == 0)
						{
							Name = strDrives[I];
						}
						if (CDDrive == DesiredCDDrive)
						{
							Name = strDrives[I];
							break;
						}
						CDDrive++;
					}
				}
			}
			else
			{
				// Add the \ if it is missing.
				if (Name.Length == 1)
				{
					Name = Name + ":\\";
				}
				if (Name.Length == 2)
				{
					Name = Name + "\\";
				}
			}
			return (Name);
		}
	}
}
