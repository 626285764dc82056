using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Tools
{
	/// <summary>
	/// Forward-only JSON tokenizer. Each Read moves to the next token; for a value, Value holds
	/// its text and PropertyName the name of the property it belongs to (also for StartArray and
	/// StartObject). Read returns false at the end or on bad input (Token is then Undefined).
	/// </summary>
	public class JsonReader
	{
		public enum EToken
		{
			Undefined,
			StartObject,
			EndObject,
			StartArray,
			EndArray,
			PropertyName,
			/// <summary>A string value.</summary>
			String,
			Value = String,
			/// <summary>A number, true, false or null.</summary>
			NotString,
			Numeric = NotString,
			BoolValue = NotString,
		}

		readonly string _S;
		int _Pos;
		// Per open object/array: whether it is an object.
		readonly Stack<bool> _InObject = new Stack<bool>();
		// A property name was read and its value is next.
		bool _AfterName;

		public EToken Token { get; private set; }
		public string Value { get; private set; }
		public string PropertyName { get; private set; }

		public JsonReader(string s)
		{
			_S = s ?? "";
		}

		public bool Read()
		{
			Token = EToken.Undefined;
			Value = null;
			SkipSpaceAndCommas();
			if (_Pos >= _S.Length)
				return false;
			char c = _S[_Pos];
			bool inObject = _InObject.Count > 0 && _InObject.Peek();

			if (c == '}' || c == ']')
			{
				_Pos++;
				if (_InObject.Count > 0)
					_InObject.Pop();
				Token = c == '}' ? EToken.EndObject : EToken.EndArray;
				PropertyName = null;
				_AfterName = false;
				return true;
			}
			if (inObject && !_AfterName)
			{
				// a property name
				if (c != '"')
					return false;
				PropertyName = ReadString();
				SkipSpace();
				if (_Pos >= _S.Length || _S[_Pos] != ':')
					return false;
				_Pos++;
				_AfterName = true;
				Token = EToken.PropertyName;
				Value = PropertyName;
				return PropertyName != null;
			}
			_AfterName = false;
			if (!inObject)
				PropertyName = _InObject.Count > 0 ? PropertyName : null;
			if (c == '{' || c == '[')
			{
				_Pos++;
				_InObject.Push(c == '{');
				Token = c == '{' ? EToken.StartObject : EToken.StartArray;
				return true;
			}
			if (c == '"')
			{
				Value = ReadString();
				if (Value == null)
					return false;
				Token = EToken.String;
				return true;
			}
			int start = _Pos;
			while (_Pos < _S.Length && ",}] \t\r\n".IndexOf(_S[_Pos]) < 0)
				_Pos++;
			if (_Pos == start)
				return false;
			Value = _S.Substring(start, _Pos - start);
			Token = EToken.NotString;
			return true;
		}

		void SkipSpace()
		{
			while (_Pos < _S.Length && char.IsWhiteSpace(_S[_Pos]))
				_Pos++;
		}

		void SkipSpaceAndCommas()
		{
			while (_Pos < _S.Length && (char.IsWhiteSpace(_S[_Pos]) || _S[_Pos] == ','))
				_Pos++;
		}

		/// <summary>
		/// Reads a quoted string at _Pos with its escapes; null when it does not end.
		/// </summary>
		string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			_Pos++;
			while (_Pos < _S.Length)
			{
				char c = _S[_Pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (_Pos >= _S.Length)
					break;
				char e = _S[_Pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						int code;
						if (_Pos + 4 > _S.Length || !int.TryParse(_S.Substring(_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
							return null;
						sb.Append((char)code);
						_Pos += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			return null;
		}
	}
}
