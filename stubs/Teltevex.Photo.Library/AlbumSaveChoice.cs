// Stand-in for the photo library's question whether to save the album as a PDF too.
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class AlbumSaveChoice : YesNoContainer
	{
		public AlbumSaveChoice() : base("AlbumSavePDF", "AlbumSavePDFChoiceHelp")
		{
		}
	}
}
