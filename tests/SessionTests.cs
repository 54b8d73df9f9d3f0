using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	public class SessionTests
	{
		/// <summary>
		/// A drive appearing while the insert screen shows is read: photos lead to the choice, or
		/// straight to the album types when photo printing is off; a drive with no photos ends the
		/// session on the title and stays ejected.
		/// </summary>
		[Theory]
		[InlineData(3, true, "MyChoice")]
		[InlineData(3, false, "MyAlbumTypes")]
		[InlineData(0, true, "MyAttract")]
		public void InsertedDriveIsReadThenLeadsOn(int Photos, bool AllowPrintPhotos, string Screen)
		{
			string Drives = Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N"));
			string Card = Path.Combine(Drives, "card");
			string OldDrives = PrinterSettings.DrivesFolder;
			bool OldAllow = PrinterSettings.AllowPrintPhotos;
			Directory.CreateDirectory(Drives);
			Directory.CreateDirectory(Path.Combine(Drives + "-in", "DCIM"));
			PrinterSettings.DrivesFolder = Drives;
			PrinterSettings.AllowPrintPhotos = AllowPrintPhotos;
			try
			{
				using (PhotosLiveForm Form = Kit.Open())
				{
					Attract Title = Kit.Field<Attract>(Form, "MyAttract");
					Kit.Tap(Title, Title.Width / 2, Title.Height / 2);
					Assert.Same(Kit.Field(Form, "MyInsertMedia"), Kit.Field(Form, "MyCurrentMenu"));

					File.WriteAllText(Path.Combine(Drives + "-in", "notes.txt"), "not a photo");
					for (int i = Photos; i > 0; i--) File.WriteAllText(Path.Combine(Drives + "-in", "DCIM", "p" + i + ".jpg"), "photo");
					if (Photos > 0) File.WriteAllText(Path.Combine(Drives + "-in", "clip.mp4"), "video");
					Directory.Move(Drives + "-in", Card);

					object Expected = Kit.Field(Form, Screen);
					Assert.True(Kit.Pump(5000, () => Kit.Field(Form, "MyCurrentMenu") == Expected));
					Assert.True(((Control)Expected).Visible);
					Assert.Equal(Photos, Images.Count);
					Assert.Equal(Photos > 0 ? Photos + 1 : 0, LoadMedia2.Total);
					ArrayList History = Kit.Field<ArrayList>(Form, "MyHistory");
					if (Photos == 0)
					{
						Assert.Equal(new object[] { MenuTypes.Title }, History.ToArray());
						Assert.DoesNotContain(Card, DriveMonitor.GetInsertedDrives());
						return;
					}
					Assert.Equal(1, Images.CountVideos);
					Assert.EndsWith("p1.jpg", Images.Get(0).Filename);
					Assert.Equal("DCIM", Images.Get(0).Folder);
					Assert.Equal(3, History.Count);
					Assert.Equal(!AllowPrintPhotos, Kit.Field<bool>(Form, "IsAlbum"));
					Assert.Contains(Card, DriveMonitor.GetInsertedDrives());
				}
			}
			finally
			{
				LoadMedia2.Stop(true);
				PrinterSettings.DrivesFolder = OldDrives;
				PrinterSettings.AllowPrintPhotos = OldAllow;
				Directory.Delete(Drives, true);
			}
		}

		/// <summary>
		/// Back drops the current screen and shows the one before it, skipping print sub-options;
		/// when that leaves no history, the session ends on the title.
		/// </summary>
		[Theory]
		[InlineData(false, "Title,ViewImages,EditImage", "Title,ViewImages", "MyViewImages")]
		[InlineData(false, "Title,ViewImages,ChooseImages,PrintSubOptions,PrintSubOptions,UserName", "Title,ViewImages,ChooseImages", "MyChooseImages")]
		[InlineData(true, "Title,InsertMedia,AlbumPhotoChoice,AlbumTypes", "Title,InsertMedia,AlbumPhotoChoice", "MyChoice")]
		[InlineData(true, "Title,AlbumPhotoChoice", "Title", "MyAttract")]
		[InlineData(false, "Title", "Title", "MyAttract")]
		public void BackShowsThePreviousScreenOrEnds(bool IsAlbum, string Before, string After, string Screen)
		{
			using (PhotosLiveForm Form = Kit.Open())
			{
				typeof(PhotosLiveForm).GetField("IsAlbum", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, IsAlbum);
				ArrayList History = Kit.Field<ArrayList>(Form, "MyHistory");
				History.Clear();
				foreach (string Name in Before.Split(',')) History.Add(Enum.Parse(typeof(MenuTypes), Name));

				Kit.Call(Form, "MyToolbar_OnBack", (object)null);

				Assert.Equal(After, String.Join(",", History.ToArray()));
				Assert.Same(Kit.Field(Form, Screen), Kit.Field(Form, "MyCurrentMenu"));
				Assert.True(Kit.Field<Control>(Form, Screen).Visible);
			}
		}

		/// <summary>
		/// Exit answered Yes over the photo list clears the photos whose thumbnails lie under the
		/// box, and the session ends on the title with the form still open.
		/// </summary>
		[Fact]
		public void ExitOverThePhotoListEndsOnTheTitle()
		{
			using (PhotosLiveForm Form = Kit.Open())
			{
				for (int i = 0; i < 5; i++) Images.Add(Path.Combine(Path.GetTempPath(), "exit" + i + ".jpg"), "");
				Kit.Call(Form, "MyChoice_OnSelected", 1);
				Kit.Pump();
				Kit.Tap(Kit.Field<RenderControl>(Kit.Field(Form, "MyToolbar"), "MyExit"));
				Kit.Tap(Kit.Field<RenderControl>(Kit.Field(Form, "MyConfirmExit"), "MyYes"));
				Kit.Pump();
				Assert.True(Form.Visible);
				Assert.Same(Kit.Field(Form, "MyAttract"), Kit.Field(Form, "MyCurrentMenu"));
				Assert.Equal(0, Images.Count);
			}
		}
	}
}
