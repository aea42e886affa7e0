// Stand-in for Prime31's MiniJSON (only the members the game calls).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// JSON writer and reader over Hashtable (objects), ArrayList (arrays), string, double (numbers),
/// bool and null.
/// </summary>
public static class MiniJSON
{
	/// <summary>
	/// Writes obj as compact JSON: IDictionary as an object (keys by ToString), IList or other
	/// IEnumerable as an array, numbers in invariant culture, anything else as its ToString text.
	/// </summary>
	public static string jsonEncode(object obj)
	{
		StringBuilder sb = new StringBuilder();
		WriteValue(sb, obj, 0);
		return sb.ToString();
	}

	/// <summary>
	/// Reads JSON text: objects become Hashtable, arrays ArrayList, numbers double. Returns null for
	/// null, empty or malformed text.
	/// </summary>
	public static object jsonDecode(string json)
	{
		return Read(json, ReadValue);
	}

	/// <summary>
	/// Parses JSON text with System.Text.Json and hands the root to read; null for null, empty or
	/// malformed text. The SimpleJSON stand-in reads through it too.
	/// </summary>
	internal static T Read<T>(string json, Func<JsonElement, T> read) where T : class
	{
		if (json == null)
		{
			return null;
		}
		json = json.TrimStart('\uFEFF');
		if (json.Trim().Length == 0)
		{
			return null;
		}
		try
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.MaxDepth = 256;
			using (JsonDocument document = JsonDocument.Parse(json, options))
			{
				return read(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ReadValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
			{
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = ReadValue(property.Value);
				}
				return table;
			}
			case JsonValueKind.Array:
			{
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ReadValue(item));
				}
				return list;
			}
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return double.Parse(element.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static void WriteValue(StringBuilder sb, object value, int depth)
	{
		if (depth > 256)
		{
			throw new InvalidOperationException("MiniJSON.jsonEncode: nesting too deep (a cycle?)");
		}
		if (value == null)
		{
			sb.Append("null");
		}
		else if (value is string)
		{
			WriteString(sb, (string)value);
		}
		else if (value is char)
		{
			WriteString(sb, value.ToString());
		}
		else if (value is bool)
		{
			sb.Append((bool)value ? "true" : "false");
		}
		else if (value is double)
		{
			WriteDouble(sb, (double)value);
		}
		else if (value is float)
		{
			// Through the float's own shortest text, so 0.1f is written 0.1.
			WriteDouble(sb, double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture));
		}
		else if (value is Enum)
		{
			WriteString(sb, value.ToString());
		}
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int
			|| value is uint || value is long || value is ulong || value is decimal)
		{
			sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				sb.Append(':');
				WriteValue(sb, entry.Value, depth + 1);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				WriteValue(sb, item, depth + 1);
			}
			sb.Append(']');
		}
		else
		{
			WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}

	static void WriteDouble(StringBuilder sb, double d)
	{
		if (double.IsNaN(d) || double.IsInfinity(d))
		{
			// JSON has no spelling for these.
			sb.Append("null");
		}
		else if (d == Math.Floor(d) && Math.Abs(d) < 9.0e15)
		{
			// Whole numbers are written without exponent or fraction, as int.Parse expects.
			sb.Append(((long)d).ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
		}
	}

	static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ')
					{
						sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					}
					else
					{
						sb.Append(c);
					}
					break;
			}
		}
		sb.Append('"');
	}
}
