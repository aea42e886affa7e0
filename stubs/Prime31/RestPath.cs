// Stand-in for Prime31's REST kit (namespace P31RestKit): the path splitting the Facebook stand-in routes graph calls with.
using System;

namespace P31RestKit
{
	/// <summary>A REST path split into its segments, its query left off: "/me/friends?fields=name,id"
	/// gives me, friends.</summary>
	public sealed class RestPath
	{
		public readonly string[] segments;

		public RestPath(string path)
		{
			path = path ?? "";
			int mark = path.IndexOf('?');
			segments = (mark < 0 ? path : path.Substring(0, mark)).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
