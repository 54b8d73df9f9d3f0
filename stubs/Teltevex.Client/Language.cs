// Stand-in for the kiosk framework's string table: Content/Strings.xml, one element per key.
using System.Collections;
using System.Xml;

namespace Teltevex.Client
{
	public class Language
	{
		static Hashtable MyStrings;

		/// <summary>
		/// A missing key returns the key itself; an entry is formatted with the arguments.
		/// </summary>
		public static string Get(string Key, params object[] Args)
		{
			if (MyStrings == null)
			{
				Hashtable Strings = new Hashtable();
				XmlDocument Doc = new XmlDocument();
				Doc.Load(AppSettings.ContentFolder + "Strings.xml");
				foreach (XmlNode Node in Doc.DocumentElement.ChildNodes)
				{
					if (Node is XmlElement) Strings[Node.Name] = Node.InnerText;
				}
				MyStrings = Strings;
			}
			string Text = MyStrings[Key] as string;
			if (Text == null) return Key;
			return (Args.Length == 0) ? Text : string.Format(Text, Args);
		}
	}
}
