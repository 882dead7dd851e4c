// Stand-in for the shop's server, which WWW requests reach when the start connects it. It serves the
// prize list from a data file (a prize a line, fields split by "|") at its list URL, and answers the
// prize-claim form posted to its api path with JSON holding a couponID that it issues and remembers
// for that email and prize. A form that lacks a field gets an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class Shop
{
	public string prizeListURL;
	string prizeFile;
	Dictionary<string, string> coupons = new Dictionary<string, string>();
	static readonly string[] claimFields = { "name", "gender", "email", "location", "prize" };

	public Shop(string prizeListURL, string prizeFile)
	{
		this.prizeListURL = prizeListURL;
		this.prizeFile = prizeFile;
	}

	public string answer(string url, Dictionary<string, string> form, out string error)
	{
		error = null;
		if (form == null && url == prizeListURL) return File.ReadAllText(prizeFile);
		if (form == null || !new Uri(url).AbsolutePath.EndsWith("/api/"))
		{
			error = "404 Not Found";
			return "";
		}
		foreach (string field in claimFields)
		{
			string v;
			if (!form.TryGetValue(field, out v) || v == "")
			{
				error = "400 Bad Request: " + field + " is missing";
				return "";
			}
		}
		string key = form["email"] + "|" + form["prize"];
		string coupon;
		if (!coupons.TryGetValue(key, out coupon))
		{
			coupon = "C" + (coupons.Count + 1).ToString("D6");
			coupons[key] = coupon;
		}
		return JsonSerializer.Serialize(new Dictionary<string, string> { { "couponID", coupon } });
	}
}
