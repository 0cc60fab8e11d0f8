using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace LinqTools
{
	/// <summary>
	/// Reading of the server's XML: typed attributes and path selection ("/R/R" from the document root, "P/PLAYER"
	/// from the node). An attribute read without a default must be present and well-formed, else it throws.
	/// </summary>
	public static class XmlExtensions
	{
		#region Paths
		/// <summary>
		/// The first element on the path, or null.
		/// </summary>
		public static XElement SelectSingleElement(this XContainer _Node, string _Path)
		{
			return _Node.XPathSelectElement(_Path);
		}

		/// <summary>
		/// Every element on the path, in document order.
		/// </summary>
		public static IEnumerable<XElement> SelectElements(this XContainer _Node, string _Path)
		{
			return _Node.XPathSelectElements(_Path);
		}
		#endregion

		#region Attributes
		public static string GetStrAttr(this XElement _Node, string _Name)
		{
			return Required(_Node, _Name, _V => _V);
		}

		public static string GetStrAttr(this XElement _Node, string _Name, string _Default)
		{
			return Optional(_Node, _Name, _Default, _V => _V);
		}

		public static int GetIntAttr(this XElement _Node, string _Name)
		{
			return Required(_Node, _Name, _V => int.Parse(_V, CultureInfo.InvariantCulture));
		}

		public static int GetIntAttr(this XElement _Node, string _Name, int _Default)
		{
			return Optional(_Node, _Name, _Default, _V => int.Parse(_V, CultureInfo.InvariantCulture));
		}

		public static long GetLongAttr(this XElement _Node, string _Name, long _Default)
		{
			return Optional(_Node, _Name, _Default, _V => long.Parse(_V, CultureInfo.InvariantCulture));
		}

		public static ulong GetULongAttr(this XElement _Node, string _Name)
		{
			return Required(_Node, _Name, _V => ulong.Parse(_V, CultureInfo.InvariantCulture));
		}

		public static ulong GetULongAttr(this XElement _Node, string _Name, ulong _Default)
		{
			return Optional(_Node, _Name, _Default, _V => ulong.Parse(_V, CultureInfo.InvariantCulture));
		}

		public static double GetDoubleAttr(this XElement _Node, string _Name)
		{
			return Required(_Node, _Name, _V => double.Parse(_V, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// "1"/"0" or "true"/"false" in any case.
		/// </summary>
		public static bool GetBoolAttr(this XElement _Node, string _Name)
		{
			return Required(_Node, _Name, ParseBool);
		}

		public static bool GetBoolAttr(this XElement _Node, string _Name, bool _Default)
		{
			return Optional(_Node, _Name, _Default, ParseBool);
		}

		/// <summary>
		/// The enum member named by the attribute (or its number); the default when absent or unknown.
		/// </summary>
		public static T GetEnumAttr<T>(this XElement _Node, string _Name, T _Default, bool _IgnoreCase = true) where T : struct
		{
			return Optional(_Node, _Name, _Default, _V =>
			{
				T result;
				if (!Enum.TryParse(_V, _IgnoreCase, out result) || !Enum.IsDefined(typeof(T), result))
					throw new FormatException(_V);
				return result;
			});
		}
		#endregion

		#region Helpers
		private static bool ParseBool(string _Value)
		{
			return _Value == "1" || (_Value != "0" && bool.Parse(_Value));
		}

		private static T Required<T>(XElement _Node, string _Name, Func<string, T> _Parse)
		{
			XAttribute attr = _Node.Attribute(_Name);
			if (attr == null)
				throw new FormatException("Error in XML-response format: attribute " + _Name + " not found in node " + _Node.Name);
			try
			{
				return _Parse(attr.Value);
			}
			catch (Exception)
			{
				throw new FormatException("Error in XML-response format: bad value '" + attr.Value + "' of attribute " + _Name + " in node " + _Node.Name);
			}
		}

		private static T Optional<T>(XElement _Node, string _Name, T _Default, Func<string, T> _Parse)
		{
			XAttribute attr = _Node.Attribute(_Name);
			if (attr == null)
				return _Default;
			try
			{
				return _Parse(attr.Value);
			}
			catch (Exception)
			{
				return _Default;
			}
		}
		#endregion
	}
}
