// Stand-in for the photo library's album cover screen: the album type's covers, group by group, with their prices.
using System;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class Covers : SelectContainer
	{
		public event VCover OnSelected;
		/// <summary>
		/// 0 when the album type has no covers to choose from.
		/// </summary>
		public int CoverCount;
		Album MyAlbum;
		string[] MyChoices;

		public Covers()
		{
			Text = Language.Get("AlbumCoversTitle");
			Help = Language.Get("AlbumCoversHelp");
			OnComplete += new SimpleEventHandler(Covers_OnComplete);
		}

		public void LoadCoverGroups(Album NewAlbum)
		{
			MyAlbum = NewAlbum;
			CoverCount = NewAlbum.Covers.Count;
			MyChoices = new string[CoverCount];
			for (int i = 0; i < CoverCount; i++)
			{
				Cover C = (Cover)NewAlbum.Covers[i];
				MyChoices[i] = C.Group + ": " + C.Name + "   " + AlbumTypes.PriceText(C.Price, "SeeManager");
			}
			SetChoice(MyChoices);
		}

		void Covers_OnComplete(object Sender)
		{
			if (OnSelected != null) OnSelected((Cover)MyAlbum.Covers[Array.IndexOf(MyChoices, Value)]);
		}
	}
}
