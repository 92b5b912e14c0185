// Stand-in for JohJSON.JSONNode (a JSON tree node), parsing and writing through System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JohJSON
{
	/// <summary>
	/// A JSON node: an object, array, string, number, bool or null. Reading a missing key gives
	/// a fresh node that joins the tree only when a value is written to it or below it, so reads
	/// never change the tree. Missing values read as null, 0, 0f and false.
	/// </summary>
	public class JSONNode
	{
		#region Types
		enum Kind
		{
			Missing,
			Object,
			Array,
			String,
			Number,
			Bool,
			Null
		}
		#endregion

		#region Data (Consider as private)
		Kind kind;
		Dictionary<string, JSONNode> members;
		List<JSONNode> items;
		string text;
		bool boolValue;

		// Set while the node is a missing child not yet in its parent.
		JSONNode pendingParent;
		string pendingKey;
		#endregion

		#region Constructors
		/// <summary>
		/// An empty object.
		/// </summary>
		public JSONNode()
		{
			MakeObject();
		}

		JSONNode(Kind kind)
		{
			this.kind = kind;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The member of this key; a fresh node when there is none (written values create it).
		/// </summary>
		public JSONNode this[string key]
		{
			get
			{
				JSONNode child;
				if (kind == Kind.Object && members.TryGetValue(key, out child))
					return child;
				return new JSONNode(Kind.Missing) { pendingParent = this, pendingKey = key };
			}
		}

		/// <summary>
		/// A string as is, a number or bool as its JSON text, null for null or missing; writing sets a string (null sets null).
		/// </summary>
		public string asText
		{
			get
			{
				switch (kind)
				{
					case Kind.String:
					case Kind.Number:
						return text;
					case Kind.Bool:
						return boolValue ? "true" : "false";
					case Kind.Object:
					case Kind.Array:
						return ToString();
					default:
						return null;
				}
			}
			set
			{
				SetValue(value == null ? Kind.Null : Kind.String, value);
			}
		}

		/// <summary>
		/// A number or numeric string as an int (fractions cut), 0 otherwise; writing sets a number.
		/// </summary>
		public int asInt
		{
			get
			{
				double number;
				return ReadNumber(out number) ? (int)number : 0;
			}
			set
			{
				SetValue(Kind.Number, value.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// A number or numeric string as a float, 0 otherwise; writing sets a number.
		/// </summary>
		public float asFloat
		{
			get
			{
				double number;
				return ReadNumber(out number) ? (float)number : 0f;
			}
			set
			{
				SetValue(Kind.Number, value.ToString("R", CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// A bool, the string "true" (any case) or a non-zero number; false otherwise. Writing sets a bool.
		/// </summary>
		public bool asBool
		{
			get
			{
				switch (kind)
				{
					case Kind.Bool:
						return boolValue;
					case Kind.String:
						bool parsed;
						return bool.TryParse(text, out parsed) && parsed;
					case Kind.Number:
						double number;
						return ReadNumber(out number) && number != 0;
					default:
						return false;
				}
			}
			set
			{
				SetValue(Kind.Bool, null);
				boolValue = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Parses JSON text; invalid text throws System.Text.Json.JsonException.
		/// </summary>
		public static JSONNode CreateFromString(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return FromElement(document.RootElement);
			}
		}

		/// <summary>
		/// True when this is an object with a member of this key.
		/// </summary>
		public bool PropertyExists(string key)
		{
			return kind == Kind.Object && members.ContainsKey(key);
		}

		/// <summary>
		/// The node as compact JSON text, which CreateFromString reads back.
		/// </summary>
		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		void MakeObject()
		{
			kind = Kind.Object;
			members = new Dictionary<string, JSONNode>();
			items = null;
			text = null;
		}

		void SetValue(Kind newKind, string newText)
		{
			kind = newKind;
			text = newText;
			members = null;
			items = null;
			Attach();
		}

		/// <summary>
		/// Puts a missing node (and its missing parents) into the tree.
		/// </summary>
		void Attach()
		{
			if (pendingParent == null)
				return;
			JSONNode parent = pendingParent;
			pendingParent = null;
			if (parent.kind != Kind.Object)
				parent.MakeObject();
			parent.members[pendingKey] = this;
			pendingKey = null;
			parent.Attach();
		}

		bool ReadNumber(out double number)
		{
			number = 0;
			if (kind != Kind.Number && kind != Kind.String)
				return false;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		static JSONNode FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JSONNode node = new JSONNode();
					foreach (JsonProperty property in element.EnumerateObject())
						node.members[property.Name] = FromElement(property.Value);
					return node;
				case JsonValueKind.Array:
					JSONNode array = new JSONNode(Kind.Array) { items = new List<JSONNode>() };
					foreach (JsonElement item in element.EnumerateArray())
						array.items.Add(FromElement(item));
					return array;
				case JsonValueKind.String:
					return new JSONNode(Kind.String) { text = element.GetString() };
				case JsonValueKind.Number:
					return new JSONNode(Kind.Number) { text = element.GetRawText() };
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JSONNode(Kind.Bool) { boolValue = element.GetBoolean() };
				default:
					return new JSONNode(Kind.Null);
			}
		}

		void Write(Utf8JsonWriter writer)
		{
			switch (kind)
			{
				case Kind.Object:
					writer.WriteStartObject();
					foreach (KeyValuePair<string, JSONNode> member in members)
					{
						writer.WritePropertyName(member.Key);
						member.Value.Write(writer);
					}
					writer.WriteEndObject();
					break;
				case Kind.Array:
					writer.WriteStartArray();
					foreach (JSONNode item in items)
						item.Write(writer);
					writer.WriteEndArray();
					break;
				case Kind.String:
					writer.WriteStringValue(text);
					break;
				case Kind.Number:
					writer.WriteRawValue(text);
					break;
				case Kind.Bool:
					writer.WriteBooleanValue(boolValue);
					break;
				default:
					writer.WriteNullValue();
					break;
			}
		}
		#endregion
	}
}
