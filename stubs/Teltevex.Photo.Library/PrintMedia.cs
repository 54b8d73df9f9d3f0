// Stand-in for the photo library's printing screen: prints an order and its receipt.
using System;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public partial class PrintMedia : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public string OrderId;

		/// <summary>
		/// The PDF file of the album printed last.
		/// </summary>
		public static string LastAlbum;

		public void SetOrderDate()
		{
		}

		public void Start(string[] Options, string Name, string Phone, string EMail, string Address, string Town, string PostalCode, bool HasPromotion)
		{
		}

		public string PinReceipt(string[] Options, string Name, string Phone, bool Print)
		{
			return null;
		}
	}
}
