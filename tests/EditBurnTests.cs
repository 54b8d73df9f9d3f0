/*
 * Drives the photo form through editing and disc burning, with the burn drive setting pointed at a
 * CD folder inside a fresh temporary folder. The constructor sets the settings, clears the shared
 * image list, starts the client and opens the form, and Dispose undoes each step and restores the
 * two saved settings. Edit tests add a caption and a frame in the editor and check what Back
 * writes. Burn tests check which files end in the drive folder and which end under the drive name
 * plus -ejected with a disc number. The last tests drive Burner directly, for its error text and
 * for GetLetter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	public class EditBurnTests : IDisposable
	{
		/// <summary>
		/// A GUID per instance keeps runs apart; the folder holds the generated photos, the edit
		/// files and the CD folder, so one delete in Dispose removes them all.
		/// </summary>
		string MyFolder = Path.Combine(Path.GetTempPath(), "editburn-" + Guid.NewGuid().ToString("N"));
		PhotosLiveForm MyForm;
		string MyDrive;
		/// <summary>
		/// Read when the instance is built, before the constructor overwrites the static settings,
		/// so Dispose can put them back.
		/// </summary>
		string MyOldDrive = PrinterSettings.CDBurnDrive;
		string MyOldReceiptPrinter = PrinterSettings.ReceiptPrinter;

		public EditBurnTests()
		{
			MyDrive = Path.Combine(MyFolder, "CD");
			Directory.CreateDirectory(MyDrive);
			PrinterSettings.CDBurnDrive = MyDrive;
			PrinterSettings.ReceiptPrinter = "none";
			// Images is static, so it is cleared before the client starts and the form opens, and
			// again in Dispose.
			Images.Clear();
			PhotoClient.Start();
			MyForm = Kit.Open();
		}

		public void Dispose()
		{
			MyForm.Dispose();
			PhotoClient.Stop();
			Images.Clear();
			PrinterSettings.CDBurnDrive = MyOldDrive;
			PrinterSettings.ReceiptPrinter = MyOldReceiptPrinter;
			// The recursive delete also removes the CD-ejected folders, since MyDrive plus
			// -ejected lies inside MyFolder.
			Directory.Delete(MyFolder, true);
		}

		/// <summary>
		/// Writes a plain white 400x300 JPEG, so later pixel checks can tell a frame or a caption
		/// from the untouched white.
		/// </summary>
		string NewPhoto(string Name)
		{
			string File = Path.Combine(MyFolder, Name);
			using (Bitmap Photo = new Bitmap(400, 300))
			{
				using (Graphics Canvas = Graphics.FromImage(Photo)) Canvas.Clear(Color.White);
				Photo.Save(File, ImageFormat.Jpeg);
			}
			return File;
		}

		void Tap(object Screen, string Button)
		{
			Kit.Tap(Kit.Field<RenderControl>(Screen, Button));
		}

		[Fact]
		public void TextAndFrameAreKeptInTheEditFileUntilTheNextSessionLoads()
		{
			string Photo = NewPhoto("a.jpg");
			// The edited copy goes to this path, which must not exist until Back leaves the
			// editor.
			string Edit = PrinterSettings.GetEditFile(Photo);
			Images.Add(Photo, "");
			Kit.Call(MyForm, "ShowPhotoMenu", MenuTypes.ViewImages);
			Kit.Call(MyForm, "MyViewImages_OnView", 0);
			ImageEditor Editor = Kit.Field<ImageEditor>(MyForm, "MyPhotoImageEditor");
			Tap(Editor, "MyAddText");
			TextEntryContainer Entry = Kit.Field<TextEntryContainer>(MyForm, "MyAddText");
			// A caption of only a space is refused: Continue leaves the text entry as the current
			// menu.
			Entry.Value = " ";
			Tap(Entry, "MyContinue");
			Assert.Same(Entry, Kit.Field(MyForm, "MyCurrentMenu"));
			Entry.Value = "Happy Birthday";
			Tap(Entry, "MyContinue");
			Tap(Editor, "MyFrameChoice");
			FrameChoice Frames = Kit.Field<FrameChoice>(MyForm, "MyFrameChoice");
			// A tap at a quarter of the width and half the height picks the frame whose border the
			// later pixel check reads as gold.
			Kit.Tap(Frames, Frames.Width / 4, Frames.Height / 2);
			Assert.Same(Editor, Kit.Field(MyForm, "MyCurrentMenu"));
			// Choosing text and a frame returns to the editor but writes nothing yet.
			Assert.False(File.Exists(Edit));

			// Back is what saves: the edit file keeps the 400 pixel width, a gold border at (3,3)
			// and a dark caption band at (45,215).
			Kit.Call(MyForm, "MyToolbar_OnBack", (object)null);
			using (Bitmap Saved = new Bitmap(Edit))
			{
				Assert.Equal(400, Saved.Width);
				Color Border = Saved.GetPixel(3, 3);
				Assert.True(Border.R > 150 && Border.B < 120, "gold frame " + Border);
				Assert.True(Saved.GetPixel(45, 215).R < 160, "caption band");
			}
			// Editing goes on from the edited copy; leaving it unchanged writes nothing.
			DateTime Written = File.GetLastWriteTimeUtc(Edit);
			Kit.Call(MyForm, "MyViewImages_OnView", 0);
			Assert.Equal(Edit, Kit.Field(Editor, "MySource"));
			Tap(Editor, "MyDone");
			Assert.Equal(Written, File.GetLastWriteTimeUtc(Edit));
			// The original photo is kept beside its edited copy.
			Assert.True(File.Exists(Photo));

			// Loading media from the test folder starts a new session, and the earlier session's
			// edit file is gone once the choice screen is current.
			LoadMedia2.Letter = MyFolder;
			Kit.Call(MyForm, "TSLoadMedia");
			Assert.True(Kit.Pump(5000, () => Kit.Field(MyForm, "MyCurrentMenu") == Kit.Field(MyForm, "MyChoice")));
			Assert.False(File.Exists(Edit));
		}

		[Fact]
		public void AnAlbumSlotEditIsANewFileTheSlotThenHolds()
		{
			string Photo = NewPhoto("b.jpg");
			LayoutPhoto Slot = new LayoutPhoto();
			Slot.Filename = Photo;
			// IsAlbum is private, so it is set by reflection before the album menu is shown.
			typeof(PhotosLiveForm).GetField("IsAlbum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(MyForm, true);
			Kit.Call(MyForm, "ShowAlbumMenu", MenuTypes.AlbumEditor);
			Kit.Call(MyForm, "MyAlbumEditor_OnLayoutPhotoEdit", Slot);
			Kit.Call(MyForm, "MyImageEditor_OnFrameChoice", (object)null);
			Kit.Call(MyForm, "MyFrameChoice_OnComplete", Frame.All[0]);
			// The slot keeps its old file until Back saves the edit.
			Assert.Equal(Photo, Slot.Filename);
			Kit.Call(MyForm, "MyToolbar_OnBack", (object)null);
			// After Back the slot holds a new file with a low-blue framed corner, while the
			// original corner stays white, with blue above 240.
			Assert.NotEqual(Photo, Slot.Filename);
			using (Bitmap Saved = new Bitmap(Slot.Filename)) Assert.True(Saved.GetPixel(3, 3).B < 120);
			using (Bitmap Original = new Bitmap(Photo)) Assert.True(Original.GetPixel(3, 3).B > 240);
		}

		[Fact]
		public void ChosenPhotosGoOnTheDiscOnceTheUsedOneIsEjectedThenThePhotosShow()
		{
			// A file already in the drive folder makes the disc a used one; it must end under
			// CD-ejected/1 before the chosen photos are written.
			File.WriteAllText(Path.Combine(MyDrive, "old.txt"), "used");
			for (int i = 0; i < 3; i++) Images.Add(NewPhoto(i + ".jpg"), "");
			Kit.Call(MyForm, "ShowPhotoMenu", MenuTypes.ViewImages);
			Kit.Call(MyForm, "MyViewImages_OnBurn", (object)null);
			ChooseBurn Choice = Kit.Field<ChooseBurn>(MyForm, "MyChooseBurn");
			// Tiles 0 and 2 choose 0.jpg and 2.jpg, leaving 1.jpg off the disc.
			Kit.Tap(Kit.Field<PictureButton[]>(Choice, "MyTiles")[0]);
			Kit.Tap(Kit.Field<PictureButton[]>(Choice, "MyTiles")[2]);
			Kit.Tap(Kit.Field<Button[]>(Choice, "MyButtons")[4]);
			Tap(Kit.Field(MyForm, "MyCDBurnAgreement"), "MyAgree");
			ArrayList History = Kit.Field<ArrayList>(MyForm, "MyHistory");
			// When the burn ends, the history holds Title then ViewImages, so the photos show
			// again.
			Assert.True(Kit.Pump(8000, () => History.Count == 2));
			Assert.Equal(new object[] { MenuTypes.Title, MenuTypes.ViewImages }, History.ToArray());
			string[] Burnt = Directory.GetFiles(MyDrive);
			Array.Sort(Burnt);
			Assert.Equal(new string[] { Path.Combine(MyDrive, "0.jpg"), Path.Combine(MyDrive, "2.jpg") }, Burnt);
			Assert.True(File.Exists(Path.Combine(MyDrive + "-ejected", "1", "old.txt")));
		}

		/// <summary>
		/// A photo, a video of a whole disc and a small video take three discs, as the second does
		/// not fit beside the first: the agreement says so and each goes on its own disc.
		/// </summary>
		[Fact]
		public void WhatDoesNotFitBesideTheFilesBeforeItGoesOnTheNextDisc()
		{
			string Whole = Path.Combine(MyFolder, "b.mpg"), Small = Path.Combine(MyFolder, "c.mpg");
			// SetLength gives a 660 MB file (692,060,160 bytes) without writing its contents; the
			// summary counts that as a whole disc.
			using (FileStream Video = File.Create(Whole)) Video.SetLength(660L * 1024 * 1024);
			File.WriteAllText(Small, "clip");
			Images.Add(NewPhoto("a.jpg"), "").Burn = true;
			Images.Add(Whole, "").Burn = true;
			Images.Add(Small, "").Burn = true;
			Kit.Call(MyForm, "ShowPhotoMenu", MenuTypes.ViewImages);
			Kit.Call(MyForm, "MyChooseBurn_OnComplete", (object)null);
			object Agreement = Kit.Field(MyForm, "MyCDBurnAgreement");
			// The agreement must state the count of 3 discs through the TotalCds text.
			Assert.Contains(Teltevex.Client.Language.Get("TotalCds", 3), Kit.Field<HelpText>(Agreement, "MyHelp").Text);
			Tap(Agreement, "MyAgree");
			Assert.True(Kit.Pump(30000, () => Kit.Field<ArrayList>(MyForm, "MyHistory").Count == 2));
			// Discs 1 and 2 are ejected into numbered folders, and the last disc stays in the
			// drive folder.
			Assert.True(File.Exists(Path.Combine(MyDrive + "-ejected", "1", "a.jpg")));
			Assert.True(File.Exists(Path.Combine(MyDrive + "-ejected", "2", "b.mpg")));
			Assert.True(File.Exists(Path.Combine(MyDrive, "c.mpg")));
		}

		[Fact]
		public void BackDuringABurnStopsIt()
		{
			Images.Add(NewPhoto("a.jpg"), "").Burn = true;
			Kit.Call(MyForm, "ShowPhotoMenu", MenuTypes.CDBurnAgreement);
			// Completing the agreement starts the burn; Back straight after must stop it before
			// any file reaches the drive and leave the agreement current.
			Kit.Call(MyForm, "MyCDBurnAgreement_OnComplete", (object)null);
			Kit.Call(MyForm, "MyToolbar_OnBack", (object)null);
			Kit.Pump(1500);
			Assert.Same(Kit.Field(MyForm, "MyCDBurnAgreement"), Kit.Field(MyForm, "MyCurrentMenu"));
			Assert.Empty(Directory.GetFiles(MyDrive));
		}

		[Theory]
		[InlineData("none", "CDBurnNotFound")]
		[InlineData("CD", "CDBurnFailed")]
		public void WithoutARecorderOrWithAVideoLargerThanADiscTheBurnerSaysSo(string Drive, string Message)
		{
			// With none the drive folder does not exist, giving CDBurnNotFound; with CD it exists,
			// but a 661 MB video (693,108,736 bytes) is one MB more than the 660 MB that fits,
			// giving CDBurnFailed.
			PrinterSettings.CDBurnDrive = Path.Combine(MyFolder, Drive);
			string Video = Path.Combine(MyFolder, "a.mpg");
			using (FileStream Stream = File.Create(Video)) Stream.SetLength(661L * 1024 * 1024);
			Images.Add(Video, "").Burn = true;
			Burner Burner = new Burner();
			bool Done = false;
			// The help text is read only after OnComplete has set Done.
			Burner.OnComplete += delegate { Done = true; };
			Burner.Start();
			Assert.True(Kit.Pump(5000, () => Done));
			Assert.Equal(Teltevex.Client.Language.Get(Message), Kit.Field<HelpText>(Burner, "MyHelp").Text);
		}

		[Theory]
		[InlineData("E", "E:\\")]
		[InlineData("E:", "E:\\")]
		[InlineData("E:\\", "E:\\")]
		[InlineData("/media/cd", "/media/cd")]
		[InlineData("Recorder1", "Recorder1")]
		public void GetLetterMakesARootOfALetterAndKeepsOtherNames(string Name, string Letter)
		{
			// A bare letter, with or without colon or backslash, becomes a root such as E:\; paths
			// and other names pass through unchanged.
			Assert.Equal(Letter, Kit.Call(new Burner(), "GetLetter", Name));
		}
	}
}
