// Stand-in for the FullSerializer library: parsed JSON (held as a Newtonsoft.Json token), its parser and printer.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
	public class fsData
	{
		public JToken token;
		public fsData(JToken token) { this.token = token; }
	}

	public static class fsJsonParser
	{
		public static fsData Parse(string input) { return new fsData(JToken.Parse(input)); }
	}

	public static class fsJsonPrinter
	{
		public static string CompressedJson(fsData data) { return data.token.ToString(Formatting.None); }
	}
}
