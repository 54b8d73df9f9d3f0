// Stand-in for the kiosk framework's on-screen key channel: keyboards send SendKeys strings here.
namespace Teltevex.Client
{
	public class Key
	{
		public static event SimpleEventHandler OnSendKey;

		public static void Send(string Keys)
		{
			if (OnSendKey != null) OnSendKey(Keys);
		}
	}
}
