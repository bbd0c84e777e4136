// Game-server stand-in: the pages the scripts fetch by address: the version check and the
// offerwall (install report, offer list for the web view).
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GameServerStandIn
{
	public partial class Server
	{
		/// <summary>Offers on the wall: app name, store address, package, gems.</summary>
		static readonly string[][] offers =
		{
			new[] { "Farm Puzzle", "http://www.offerportal.example/app/farmpuzzle", "com.example.farmpuzzle", "5" },
			new[] { "Tile Quest", "http://www.offerportal.example/app/tilequest", "com.example.tilequest", "8" }
		};
		/// <summary>Install reports as the offerwall posted them (decoded).</summary>
		public readonly List<string> Installs = new List<string>();

		void AddPages()
		{
			pages["/versionCheck.php"] = r => Version.ToString();
			pages["/offerwall/update.php"] = r =>
			{
				string data;
				r.Form.TryGetValue("data", out data);
				try { Installs.Add(DecryptText(SHA256.HashData(Encoding.UTF8.GetBytes("ZalladexPost")), data.Replace(' ', '+'))); }
				catch (System.Exception) { return "0"; }
				return "1";
			};
			pages["/offerwall/list2.php"] = r =>
			{
				StringBuilder sb = new StringBuilder("<html><body><h3>Offers</h3><ul>");
				foreach (string[] o in offers)
					sb.Append("<li><a href=\"uniwebview://open?url=").Append(o[1]).Append("&bundle=").Append(o[2]).Append("\">")
						.Append(o[0]).Append(" (+").Append(o[3]).Append(" gems)</a></li>");
				sb.Append("<li><a href=\"uniwebview://video?gem=1\">Watch a video (+1 gem)</a></li></ul>");
				sb.Append("<a href=\"uniwebview://close\">Close</a></body></html>");
				return sb.ToString();
			};
		}
	}
}
