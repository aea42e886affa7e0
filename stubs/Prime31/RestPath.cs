// Stand-in for Prime31's REST kit (namespace P31RestKit): the path splitting the Facebook stand-in routes graph calls with.
using System;
using System.Collections.Generic;

namespace P31RestKit
{
	/// <summary>A REST path split into segments and query parameters: "/me/friends?fields=name,id"
	/// gives segments me, friends and the parameter fields = name,id.</summary>
	public sealed class RestPath
	{
		public readonly string[] segments;
		public readonly Dictionary<string, string> query = new Dictionary<string, string>();

		public RestPath(string path)
		{
			path = path ?? "";
			int mark = path.IndexOf('?');
			string query = mark < 0 ? "" : path.Substring(mark + 1);
			path = mark < 0 ? path : path.Substring(0, mark);
			segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
				this.query[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		}

		public override string ToString()
		{
			return string.Join("/", segments);
		}
	}
}
