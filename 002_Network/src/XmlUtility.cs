/*
 * Loads an XML file and recursively swaps each INCLUDE element for content from the file it names,
 * resolved against the including file's folder. With a NODE attribute, only the children of the
 * matched elements are inserted; otherwise the whole root is.
 */
using System.IO;
using System.Xml.Linq;



public static class XmlUtility
{
	public static XDocument LoadXDocument(string _File)
	{
		XDocument doc = XDocument.Load(_File);
		Process(Path.GetDirectoryName(_File), doc.Root);
		return doc;
	}

	private static void Process(string _Folder, XElement _Node)
	{
		if (_Node.Name == "INCLUDE")
		{
			XDocument doc = LoadXDocument(Path.Combine(_Folder, _Node.Attribute("FILE").Value));
			if (doc != null)
			{
				XAttribute attributeNode = _Node.Attribute("NODE");
				if (attributeNode != null)
					_Node.AddAfterSelf(doc.SelectElements(attributeNode.Value).Elements());
				else
					_Node.AddAfterSelf(doc.Root);
				_Node.Remove();
			}
		}
		else
		{
			// Children are copied first because an INCLUDE removes and inserts siblings while the
			// loop runs.
			foreach (XElement i in new System.Collections.Generic.List<XElement>(_Node.Elements()))
				Process(_Folder, i);
		}
	}
}
