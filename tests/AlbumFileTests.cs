/*
 * Drives a PhotosLiveForm through saving an album, loading it back, and exporting the album PDF,
 * checking the files written under temp folders and the kiosk's Saved Albums folder. Each test
 * points PrinterSettings.DrivesFolder at a fresh temp folder, and a finally block puts the shared
 * static settings back and deletes what was written, because those statics are shared by every
 * test in the process. Describe turns a layout into one string, so an album loaded back can be
 * compared with the album as it was edited before saving.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive.Tests
{
	public class AlbumFileTests
	{
		/// <summary>
		/// The album's XML less photo file names, then each slot's photo.
		/// </summary>
		static string Describe(Layout Album)
		{
			XmlDocument Doc = new XmlDocument();
			Doc.AppendChild(Album.ToXml(Doc));
			// A loaded layout's photos point at different paths than the edited ones, so the file
			// attribute is dropped here and the photos are compared below by their contents
			// instead.
			foreach (XmlElement E in Doc.SelectNodes("//Photo")) E.RemoveAttribute("file");
			string Text = Doc.OuterXml;
			foreach (LayoutPage Page in Album.Pages)
			{
				// An empty slot still adds a bare bar, so the string keeps the count and order of
				// slots; five photos read "|photo 0|photo 1|photo 2|photo 3|photo 4".
				foreach (LayoutPhoto Photo in Page.Photos) Text += "|" + ((Photo.Filename == null) ? "" : File.ReadAllText(Photo.Filename));
			}
			return Text;
		}

		/// <summary>
		/// Saved on the kiosk (no drive, no cover yet), then on a drive; the next session finds it
		/// among the drive's nested albums and the editor shows it as it was. The kiosk's copy then
		/// loads with no cover.
		/// </summary>
		[Fact]
		public void SavedAlbumLoadsBackAsItWas()
		{
			// The GUID in "N" form gives each run its own root, so leftovers from an earlier run
			// never meet this one.
			string Root = Path.Combine(Path.GetTempPath(), "albumfile-" + Guid.NewGuid().ToString("N"));
			// Stick starts outside Drives; moving it to Inserted plays the part of plugging the
			// drive in, and moving it back plays removing it.
			string Drives = Path.Combine(Root, "drives"), Stick = Path.Combine(Root, "stick"), Inserted = Path.Combine(Drives, "stick");
			// The kiosk copy is outside Root, so the finally block deletes it on its own.
			string Kiosk = Path.Combine(AppSettings.ContentFolder + "Saved Albums", "Trip.album");
			string OldDrives = PrinterSettings.DrivesFolder;
			bool OldUse = PrinterSettings.UsePhotosFolder;
			PrinterSettings.DrivesFolder = Drives;
			PrinterSettings.UsePhotosFolder = true;
			Directory.CreateDirectory(Drives);
			// An older, empty album two folders deep, which the loading screen must later list
			// next to Trip.album.
			Directory.CreateDirectory(Path.Combine(Stick, "Old", "2025"));
			File.WriteAllText(Path.Combine(Stick, "Old", "2025", "Old.album"), "");
			Images.Clear();
			for (int i = 0; i < 5; i++)
			{
				// For i = 0..4 this gives 100/p0, 100/p1, 100/p2, 101/p0, 101/p1: the names repeat
				// across folders but each content "photo i" differs, so Describe shows that every
				// slot kept its own photo.
				string Photo = Path.Combine(Root, (i < 3) ? "100" : "101", "p" + (i % 3) + ".jpg");
				Directory.CreateDirectory(Path.GetDirectoryName(Photo));
				File.WriteAllText(Photo, "photo " + i);
				Images.Add(Photo, "DCIM");
			}
			AlbumSettings.ClearLayouts(true);
			try
			{
				using (PhotosLiveForm Form = Kit.Open())
				{
					Album Type = AlbumSettings.GetAlbum(0);
					Kit.Call(Form, "MyChoice_OnSelected", 0);
					Kit.Call(Form, "MyAlbumTypes_OnSelected", 0);
					Kit.Call(Form, "MyAlbumCovers_OnSelected", (object)null);
					// The second argument is the Full flag of ThemeSelectedEventHandler; the null
					// cover above means this album has no cover yet.
					Kit.Call(Form, "MyThemeOptions_OnSelected", Type.Layouts[1], true);
					AlbumEditor Edit = Kit.Field<AlbumEditor>(Form, "MyAlbumEditor");
					LayoutPage Page = (LayoutPage)Edit.CurrentLayout.Pages[0];
					Page.BackColor[0] = Color.Blue;
					Page.BackImage[1] = Path.Combine(AppSettings.ContentFolder, "Backgrounds", "Sky.png");
					((LayoutPhoto)Page.Photos[1]).Frame = new Frame(Path.Combine(AppSettings.ContentFolder, "Frames", "Gold.png"));
					((LayoutPhoto)Page.Photos[1]).Border = PhotoStyles.ThickBlackBorder;
					LayoutText Text = (LayoutText)Page.Texts[0];
					Text.Text = "Summer in Crete";
					Text.FillColor = Color.Yellow;
					Text.TextColor = Color.Red;
					string Before = Describe(Edit.CurrentLayout);
					// The closing bar needs at least one more slot after the fifth photo, so the
					// theme has more slots than there are photos.
					Assert.Contains("|photo 0|photo 1|photo 2|photo 3|photo 4|", Before);

					AlbumSaving Saving = Kit.Field<AlbumSaving>(Form, "MyAlbumSaving");
					Button Continue = Kit.Field<Button>(Saving, "Continue"), SaveToPC = Kit.Field<Button>(Saving, "SaveToPC");
					Kit.Field<TextEntryContainer>(Form, "MyAlbumSaveName").Value = "Trip";
					// The stick is not inserted yet, so this first save offers SaveToPC, and
					// tapping it writes the Kiosk file.
					Kit.Call(Form, "MyAlbumEditor_OnSave", Edit);
					Kit.Call(Form, "MyAlbumSaveName_OnComplete", Form);
					Assert.True(Kit.Pump(3000, () => SaveToPC.Visible));
					Kit.Tap(SaveToPC);
					Assert.True(Kit.Pump(3000, () => Continue.Visible));
					Assert.True(File.Exists(Kiosk));
					Kit.Tap(Continue);
					Kit.Call(Form, "MyAlbumEditor_OnChangeAlbumCover", Edit);
					// The cover is chosen only after the kiosk save, so the kiosk copy stays
					// coverless while the drive copy gets this cover.
					Kit.Call(Form, "MyChangeAlbumCover_OnSelected", Type.Covers[2]);
					// With the drive in place, this second save finishes with only Continue shown
					// and no SaveToPC step.
					Directory.Move(Stick, Inserted);
					Kit.Call(Form, "MyAlbumEditor_OnSave", Edit);
					Kit.Call(Form, "MyAlbumSaveName_OnComplete", Form);
					Assert.True(Kit.Pump(3000, () => Continue.Visible));

					Kit.Call(Form, "Exit");
					Directory.Move(Inserted, Stick);
					// DriveMonitor is polled while the stick is out, and the stick is then moved
					// back, so the next session meets the drive again.
					DriveMonitor.GetInsertedDrives();
					Directory.Move(Stick, Inserted);
					// An index equal to AlbumCount, one past the last album type, opens the
					// MyAlbumLoading screen read below.
					Kit.Call(Form, "MyAlbumTypes_OnSelected", AlbumSettings.AlbumCount);
					RenderContainer Loading = Kit.Field<RenderContainer>(Form, "MyAlbumLoading");
					IList Files = Kit.Field<IList>(Loading, "MyFiles");
					// Exactly two files: Trip.album at the drive's root and the nested Old.album;
					// the kiosk copy is not among them.
					Assert.True(Kit.Pump(3000, () => Files.Count == 2));
					int Trip = Files.IndexOf(Path.Combine(Inserted, "Trip.album"));
					// The listing order is not fixed, so 1 - Trip picks the other entry: Trip 0
					// gives Files[1] and Trip 1 gives Files[0].
					Assert.Equal(Path.Combine(Inserted, "Old", "2025", "Old.album"), Files[1 - Trip]);
					// The tiles are taken as 100 pixels apart: Trip 0 taps (55, 105) and Trip 1
					// taps (155, 105).
					Kit.Tap(Loading, 55 + 100 * Trip, 105);
					Assert.Same(Edit, Kit.Field(Form, "MyCurrentMenu"));
					Assert.Equal(Before, Describe(Edit.CurrentLayout));
					Assert.Equal("Leather", Edit.Cover.Name);
					// The kiosk copy was saved before any cover, so loading it must clear the
					// cover both in the editor and in the form.
					Kit.Call(Form, "MyAlbumLoading_OnSelected", Kiosk);
					Assert.Null(Edit.Cover);
					Assert.Null(Kit.Field(Form, "MySelectedCover"));
				}
			}
			finally
			{
				// These run even when an assert fails; Directory.Delete with true removes the
				// stick whether it sits in Root or inside Drives.
				PrinterSettings.DrivesFolder = OldDrives;
				PrinterSettings.UsePhotosFolder = OldUse;
				Images.Clear();
				AlbumSettings.ClearLayouts(true);
				File.Delete(Kiosk);
				Directory.Delete(Root, true);
			}
		}

		/// <summary>
		/// The printed album's PDF goes on the drive under the PDF name typed, cleaned; the counter
		/// moves for a new file only; with no drive a retry is offered.
		/// </summary>
		[Theory]
		[InlineData("Holiday 2026!", "", "Holiday 2026.pdf", "8")]
		[InlineData(" Trip: 2/3 ", "Trip 23.pdf", "Trip 23.pdf", "7")]
		[InlineData("!!!", "", "MyAlbum.pdf", "8")]
		[InlineData("Holiday", null, null, "7")]
		public void AlbumPDFGoesOnTheDriveUnderItsName(string Name, string Existing, string Expected, string Counter)
		{
			// Rows: "Holiday 2026!" becomes Holiday 2026.pdf and the counter goes 7 to 8; " Trip:
			// 2/3 " becomes Trip 23.pdf, replacing the file already there, so the counter stays 7;
			// "!!!" keeps no characters and falls back to MyAlbum.pdf, counter 8; with no drive a
			// retry is shown and the counter stays 7.
			string Drives = Path.Combine(Path.GetTempPath(), "albumpdf-" + Guid.NewGuid().ToString("N"));
			string Stick = Path.Combine(Drives, "stick"), OldDrives = PrinterSettings.DrivesFolder;
			// A null Existing creates only Drives, with no drive folder in it, which is the
			// no-drive case.
			Directory.CreateDirectory((Existing == null) ? Drives : Stick);
			if (!String.IsNullOrEmpty(Existing)) File.WriteAllText(Path.Combine(Stick, Existing), "old");
			// The source PDF sits next to the Drives folder, not inside it, so it is never taken
			// for a drive and never counted in the stick's files.
			PrintMedia.LastAlbum = Drives + ".pdf";
			File.WriteAllText(PrintMedia.LastAlbum, "%PDF album");
			PrinterSettings.DrivesFolder = Drives;
			// The counter starts at 7, so an expected 8 marks exactly one new file.
			Reg.Write("AlbumCounter", "7");
			try
			{
				using (PhotosLiveForm Form = Kit.Open())
				{
					Kit.Field<TextEntryContainer>(Form, "MyAlbumSavePDFName").Value = Name;
					Kit.Call(Form, "MyAlbumSavePDFChoice_OnYes", Form);
					Kit.Call(Form, "StartSavePDF");
					if (Expected == null)
					{
						Assert.True(Kit.Pump(3000, () => Kit.Field<Button>(Kit.Field(Form, "MyAlbumSavePDF"), "TryAgain").Visible));
					}
					else
					{
						Assert.True(Kit.Pump(3000, () => Kit.Field(Form, "MyCurrentMenu") == Kit.Field(Form, "MyAttract")));
						Assert.Equal("%PDF album", File.ReadAllText(Path.Combine(Stick, Expected)));
						// A single file also proves that the Trip row replaced the old file rather
						// than adding a second copy.
						Assert.Single(Directory.GetFiles(Stick));
					}
					Assert.Equal(Counter, Reg.Read("AlbumCounter"));
				}
			}
			finally
			{
				PrinterSettings.DrivesFolder = OldDrives;
				File.Delete(PrintMedia.LastAlbum);
				Directory.Delete(Drives, true);
			}
		}
	}
}
