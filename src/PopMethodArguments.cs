// Named string arguments for a call into the Spine Java SDK, handed over as one JSON object.
using System.Collections.Generic;
using System.Text;

public class PopMethodArguments
{
	private Dictionary<string, string> arguments = new Dictionary<string, string>();

	public void AddString(string key, string value)
	{
		// Adding a key that is already present replaces its value.
		arguments[key] = value;
	}

	public string ToJsonString()
	{
		StringBuilder json = new StringBuilder("{");
		foreach (KeyValuePair<string, string> argument in arguments)
		{
			// A length over 1 means a pair already follows the brace, so commas separate pairs; no
			// arguments give "{}".
			if (json.Length > 1)
				json.Append(',');
			AppendJsonString(json, argument.Key);
			json.Append(':');
			AppendJsonString(json, argument.Value);
		}
		return json.Append('}').ToString();
	}

	static void AppendJsonString(StringBuilder json, string text)
	{
		if (text == null)
		{
			// A null value is written as an unquoted JSON null.
			json.Append("null");
			return;
		}
		json.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
			case '"': json.Append("\\\""); break;
			case '\\': json.Append("\\\\"); break;
			case '\n': json.Append("\\n"); break;
			case '\r': json.Append("\\r"); break;
			case '\t': json.Append("\\t"); break;
			default:
				if (c < ' ')
					json.Append("\\u").Append(((int)c).ToString("x4"));
				else
					json.Append(c);
				break;
			}
		}
		json.Append('"');
	}
}
