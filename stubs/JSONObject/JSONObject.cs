// Stand-in for JSONObject (Matt Schoen's JSONObject for Unity): parses JSON text into a tree; `list` holds the values of an object or array in order, ToString() prints the JSON text back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	/// <summary>
	/// Only list is public in this stub, while the library's JSONObject also exposes type, keys,
	/// str, n and b as public fields.
	/// </summary>
	Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	List<string> keys = new List<string>();
	string str;
	double n;
	bool b;

	/// <summary>
	/// Private here, whereas the library's JSONObject has a public parameterless constructor for
	/// building objects in code.
	/// </summary>
	JSONObject() { }

	public JSONObject(string text)
	{
		int index = 0;
		Parse(text ?? string.Empty, ref index);
	}

	void Parse(string text, ref int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
			index++;
		if (index >= text.Length)
			return;
		char c = text[index];
		if (c == '{' || c == '[')
		{
			type = c == '{' ? Type.OBJECT : Type.ARRAY;
			char close = c == '{' ? '}' : ']';
			index++;
			while (true)
			{
				SkipSpaces(text, ref index);
				if (index >= text.Length || text[index] == close) { index++; return; }
				if (type == Type.OBJECT)
				{
					keys.Add(ReadString(text, ref index));
					SkipSpaces(text, ref index);
					if (index < text.Length && text[index] == ':')
						index++;
				}
				JSONObject child = new JSONObject();
				child.Parse(text, ref index);
				list.Add(child);
				SkipSpaces(text, ref index);
				if (index < text.Length && text[index] == ',')
					index++;
			}
		}
		if (c == '"')
		{
			type = Type.STRING;
			str = ReadString(text, ref index);
			return;
		}
		int start = index;
		while (index < text.Length && ",]} \t\r\n".IndexOf(text[index]) < 0)
			index++;
		string word = text.Substring(start, index - start);
		if (word == "true" || word == "false")
		{
			type = Type.BOOL;
			b = word == "true";
		}
		else if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out n))
			type = Type.NUMBER;
	}

	static void SkipSpaces(string text, ref int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
			index++;
	}

	static string ReadString(string text, ref int index)
	{
		StringBuilder s = new StringBuilder();
		index++;
		while (index < text.Length && text[index] != '"')
		{
			char c = text[index++];
			if (c == '\\' && index < text.Length)
			{
				c = text[index++];
				if (c == 'u' && index + 4 <= text.Length)
				{
					c = (char)int.Parse(text.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					index += 4;
				}
				else if (c == 'n') c = '\n';
				else if (c == 't') c = '\t';
				else if (c == 'r') c = '\r';
				else if (c == 'b') c = '\b';
				else if (c == 'f') c = '\f';
			}
			s.Append(c);
		}
		index++;
		return s.ToString();
	}

	public override string ToString()
	{
		switch (type)
		{
		case Type.STRING: return "\"" + str + "\"";
		case Type.NUMBER: return n.ToString(CultureInfo.InvariantCulture);
		case Type.BOOL: return b ? "true" : "false";
		case Type.NULL: return "null";
		}
		StringBuilder s = new StringBuilder(type == Type.OBJECT ? "{" : "[");
		for (int i = 0; i < list.Count; i++)
		{
			if (i > 0) s.Append(',');
			if (type == Type.OBJECT) s.Append('"').Append(keys[i]).Append("\":");
			s.Append(list[i].ToString());
		}
		return s.Append(type == Type.OBJECT ? "}" : "]").ToString();
	}
}
