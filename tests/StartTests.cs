/*
 * With the client started, a new form shows the title screen first; a tap at its centre hides it,
 * shows the media prompt as the current menu and makes the toolbar visible, and the client is
 * stopped once the form is closed.
 */
using System.Windows.Forms;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;

namespace Teltevex.PhotosLive.Tests
{
	public class StartTests
	{
		[Fact]
		public void TitleShowsFirstAndATapAsksForMedia()
		{
			PhotoClient.Start();
			using (PhotosLiveForm Form = Kit.Open())
			{
				Attract Title = Kit.Field<Attract>(Form, "MyAttract");
				Assert.Same(Title, Kit.Field(Form, "MyCurrentMenu"));
				Assert.True(Title.Visible);

				Kit.Tap(Title, Title.Width / 2, Title.Height / 2);

				InsertMedia Insert = Kit.Field<InsertMedia>(Form, "MyInsertMedia");
				Assert.Same(Insert, Kit.Field(Form, "MyCurrentMenu"));
				Assert.True(Insert.Visible);
				Assert.False(Title.Visible);
				Assert.True(Kit.Field<Control>(Form, "MyToolbar").Visible);
			}
			PhotoClient.Stop();
		}
	}
}
