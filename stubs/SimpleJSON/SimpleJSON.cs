// Stand-in for the SimpleJSON library (only the members the game calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// One value of a parsed JSON text: an object, an array, a string, a number, a boolean or null.
	/// A key or index that is not there gives a C# null, so the game can test node["x"] == null.
	/// </summary>
	public class JSONNode
	{
		enum Kind { Null, String, Number, Bool, Array, Object }

		readonly Kind m_kind;
		// The unescaped text of a string, the source text of a number, "true"/"false" for a boolean.
		readonly string m_value;
		readonly List<JSONNode> m_items;
		readonly List<string> m_keys;
		readonly Dictionary<string, JSONNode> m_members;

		JSONNode(Kind kind, string value)
		{
			m_kind = kind;
			m_value = value;
			if (kind == Kind.Array || kind == Kind.Object)
			{
				m_items = new List<JSONNode>();
			}
			if (kind == Kind.Object)
			{
				m_keys = new List<string>();
				m_members = new Dictionary<string, JSONNode>(StringComparer.Ordinal);
			}
		}

		/// <summary>
		/// The member with this key of an object; null when the key is missing or this is not an
		/// object.
		/// </summary>
		public JSONNode this[string key]
		{
			get
			{
				if (m_kind != Kind.Object || key == null)
				{
					return null;
				}
				JSONNode node;
				return m_members.TryGetValue(key, out node) ? node : null;
			}
		}

		/// <summary>
		/// The item at this index of an array (or the member at this position of an object); null
		/// when out of range or this is neither.
		/// </summary>
		public JSONNode this[int index]
		{
			get
			{
				if (m_items == null || index < 0 || index >= m_items.Count)
				{
					return null;
				}
				return m_items[index];
			}
		}

		/// <summary>
		/// The number of items of an array or members of an object; 0 for any other value.
		/// </summary>
		public int Count
		{
			get { return m_items == null ? 0 : m_items.Count; }
		}

		/// <summary>
		/// The value as text, without quotes: a string's characters, a number as written, "true" or
		/// "false"; null for JSON null (and for a missing node); JSON text for an object or array.
		/// </summary>
		public static implicit operator string(JSONNode node)
		{
			if (node == null)
			{
				return null;
			}
			switch (node.m_kind)
			{
				case Kind.Null:
					return null;
				case Kind.String:
				case Kind.Number:
				case Kind.Bool:
					return node.m_value;
				default:
					return node.ToString();
			}
		}

		/// <summary>
		/// The node as compact JSON text; a string comes back quoted and escaped.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		void Write(StringBuilder sb)
		{
			switch (m_kind)
			{
				case Kind.Null:
					sb.Append("null");
					break;
				case Kind.String:
					WriteString(sb, m_value);
					break;
				case Kind.Number:
				case Kind.Bool:
					sb.Append(m_value);
					break;
				case Kind.Array:
					sb.Append('[');
					for (int i = 0; i < m_items.Count; i++)
					{
						if (i > 0)
						{
							sb.Append(',');
						}
						m_items[i].Write(sb);
					}
					sb.Append(']');
					break;
				case Kind.Object:
					sb.Append('{');
					for (int i = 0; i < m_keys.Count; i++)
					{
						if (i > 0)
						{
							sb.Append(',');
						}
						WriteString(sb, m_keys[i]);
						sb.Append(':');
						m_items[i].Write(sb);
					}
					sb.Append('}');
					break;
			}
		}

		/// <summary>A quoted JSON string, escaped as the MiniJSON stand-in writes it.</summary>
		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append(MiniJSON.jsonEncode(s));
		}

		internal static JSONNode FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
				{
					JSONNode node = new JSONNode(Kind.Object, null);
					foreach (JsonProperty property in element.EnumerateObject())
					{
						JSONNode child = FromElement(property.Value);
						int at = node.m_keys.IndexOf(property.Name);
						// A repeated key keeps its first position and takes the last value.
						if (at >= 0)
						{
							node.m_items[at] = child;
						}
						else
						{
							node.m_keys.Add(property.Name);
							node.m_items.Add(child);
						}
						node.m_members[property.Name] = child;
					}
					return node;
				}
				case JsonValueKind.Array:
				{
					JSONNode node = new JSONNode(Kind.Array, null);
					foreach (JsonElement item in element.EnumerateArray())
					{
						node.m_items.Add(FromElement(item));
					}
					return node;
				}
				case JsonValueKind.String:
					return new JSONNode(Kind.String, element.GetString());
				case JsonValueKind.Number:
					return new JSONNode(Kind.Number, element.GetRawText());
				case JsonValueKind.True:
					return new JSONNode(Kind.Bool, "true");
				case JsonValueKind.False:
					return new JSONNode(Kind.Bool, "false");
				default:
					return new JSONNode(Kind.Null, null);
			}
		}
	}

	/// <summary>
	/// Entry point of the parser.
	/// </summary>
	public static class JSON
	{
		/// <summary>
		/// Parses JSON text (objects, arrays, strings with escapes, numbers, true, false, null).
		/// Returns null for null, empty or malformed text.
		/// </summary>
		public static JSONNode Parse(string json)
		{
			return MiniJSON.Read(json, JSONNode.FromElement);
		}
	}
}
