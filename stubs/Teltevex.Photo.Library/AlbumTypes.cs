// Stand-in for the photo library's album type screen: each album type with its price, then loading a saved album.
using System;
using Teltevex.Client;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class AlbumTypes : SelectContainer
	{
		/// <summary>
		/// The index of the album type; AlbumSettings.AlbumCount for loading a saved album.
		/// </summary>
		public event VInt OnSelected;
		string[] MyChoices;

		public AlbumTypes()
		{
			Text = Language.Get("AlbumTypesTitle");
			Help = Language.Get("AlbumTypesHelp");
			OnComplete += new SimpleEventHandler(AlbumTypes_OnComplete);
		}

		/// <summary>
		/// A price as the customer reads it: free at 0, Unknown (a language key) below 0.
		/// </summary>
		public static string PriceText(double Price, string Unknown)
		{
			return (Price > 0) ? PrintMedia.Money(Price) : Language.Get((Price == 0) ? "Free" : Unknown);
		}

		/// <summary>
		/// The choices are made from the album types each time the screen shows.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				MyChoices = new string[AlbumSettings.AlbumCount + 1];
				for (int i = 0; i < AlbumSettings.AlbumCount; i++) MyChoices[i] = AlbumSettings.GetAlbum(i).Name + "   " + PriceText(AlbumSettings.GetAlbum(i).Price, "Pending");
				MyChoices[AlbumSettings.AlbumCount] = "~AlbumLoad";
				SetChoice(MyChoices);
			}
			base.OnVisibleChanged(e);
		}

		void AlbumTypes_OnComplete(object Sender)
		{
			if (OnSelected != null) OnSelected(Array.IndexOf(MyChoices, Value));
		}
	}
}
