// Stand-in for the kiosk framework's shared event delegates.
namespace Teltevex.Client
{
	public delegate void SimpleEventHandler(object Sender);
}

namespace Teltevex.Client.GUI.ThreadSafe
{
	public delegate void VEmpty();
	public delegate void VInt(int Value);
	public delegate void VString(string Value);
	public delegate void VStringString(string Value1, string Value2);
}
