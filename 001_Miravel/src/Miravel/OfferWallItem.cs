/*
 * Turns a JSON offer-list response into OfferWallItem objects. ParseItems deserializes the text
 * with MiniJSON, walks the "apps" array and builds one item per entry. The GetOptional overloads
 * read fields that may be absent and fall back to a default. Errors are logged, not rethrown, so a
 * bad response yields an empty or shortened list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Miravel
{
	public class OfferWallItem
	{
		public string Name;		
		public string AppId;
		public string Description;
		public string IconUrl;
		public string ClickUrl;
		public string Cost;
		public string Currency;
		public bool IsFree;
		public bool IsStimulated;
		public double Bid;
		public double Payout;
		
		public OfferWallItem(IDictionary _obj)
		{
			// name, icon, url, isFree and isStimulated are read directly. If any of them is absent
			// or of the wrong type, the exception is logged, the remaining fields keep their
			// defaults, and the object is still returned.
			try
			{
				Name = _obj["name"].ToString();
				IconUrl = _obj["icon"].ToString();
				ClickUrl = _obj["url"].ToString();
				Print.Log("url=" + ClickUrl);
				
				AppId = GetOptional(_obj, "appId", string.Empty);
				Cost = GetOptional(_obj, "cost", string.Empty);
				Currency = GetOptional(_obj, "currency", string.Empty);
				IsFree = (bool)_obj["isFree"];
				IsStimulated = (bool)_obj["isStimulated"];
				// Payout arrives as an integer scaled by 100000, so 250000 becomes 2.5. A missing
				// or unparsable value gives 0.
				Payout = GetOptional(_obj, "payout", 0L) / 100000d;
				Bid = GetOptional(_obj, "bid", 0d);
				var offerDescription = GetOptional(_obj, "offerDescription", string.Empty);
				var desc = GetOptional(_obj, "desc", string.Empty);
				// Prefers offerDescription and falls back to desc when it is empty or absent.
				Description = string.IsNullOrEmpty(offerDescription) ? desc : offerDescription;
			}
			catch (Exception _ex)
			{
				Print.LogError("Json error!\n" + _ex.ToString());
			}
		}
		
		public static List<OfferWallItem> ParseItems(string _jString)
		{
			var offerItems = new List<OfferWallItem>();
			try
			{
				// If the root is not an object or "apps" is not a list, the catch below returns
				// whatever items were added so far.
				var dic = (IDictionary)MiniJSON.Deserialize(_jString);
				foreach (var _item in (IList)dic["apps"])
					offerItems.Add(new OfferWallItem((IDictionary) _item));
			}
			catch (Exception _ex) 
			{
				Print.LogError("Json error!\n" + _ex.ToString());
			}
			return offerItems;
		}
		
		/// <summary>
		/// A missing key, a null value or any conversion failure returns the given default. The
		/// numeric overloads parse the value's string form.
		/// </summary>
		private static string GetOptional(IDictionary _obj, string _key, string _defValue)
		{
			try
			{
				return _obj[_key].ToString();
			}
			catch (Exception)
			{
				return _defValue;
			}
		}
		
		private static long GetOptional(IDictionary _obj, string _key, long _defValue)
		{
			try
			{
				return long.Parse(_obj[_key].ToString());
			}
			catch (Exception)
			{
				return _defValue;
			}
		}
		
		private static double GetOptional(IDictionary _obj, string _key, double _defValue)
		{
			try
			{
				return double.Parse(_obj[_key].ToString());
			}
			catch (Exception)
			{
				return _defValue;
			}
		}
	}
}
