/*
 * Serializable holder for a text and a link string, set by the two-argument constructor or filled
 * by a deserializer.
 */
using System;
namespace WebSpis.Data
{
	[Serializable]
	public class WsddFnLinkEmailemParams
	{
		public string Text { get; set; }
		public string Link { get; set; }
		public WsddFnLinkEmailemParams(string text, string link)
		{
			Text = text;
			Link = link;
		}
		[Obsolete("Jen pro deserializaci")]
		public WsddFnLinkEmailemParams()
		{
		}
	}
}
