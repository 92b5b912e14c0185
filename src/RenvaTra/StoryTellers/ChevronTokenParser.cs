using System;
using System.Collections.Generic;
using System.Text;

namespace RenvaTra.StoryTellers
{
	/// <summary>
	/// Splits a text into literal runs and "&lt;key&gt;" tokens, and joins them again with each
	/// token replaced by what onChevronToken returns for it.
	/// </summary>
	public class ChevronTokenParser
	{
		#region Data (Consider as public)
		/// <summary>
		/// Gives the replacement text of one chevron token.
		/// </summary>
		public event Func<IChevronToken, string> onChevronToken;
		#endregion

		#region Public methods
		/// <summary>
		/// The tokens of pText in order. Null or empty text gives no tokens. A "&lt;" without a
		/// closing "&gt;" stays literal.
		/// </summary>
		public List<IChevronToken> CreateTokens(string pText)
		{
			List<IChevronToken> tokens = new List<IChevronToken>();
			if (string.IsNullOrEmpty(pText))
			{
				return tokens;
			}

			int position = 0;
			while (position < pText.Length)
			{
				int open = pText.IndexOf('<', position);
				int close = open < 0 ? -1 : pText.IndexOf('>', open + 1);
				if (close < 0)
				{
					tokens.Add(new Token(pText.Substring(position), false));
					break;
				}

				if (open > position)
				{
					tokens.Add(new Token(pText.Substring(position, open - position), false));
				}
				tokens.Add(new Token(pText.Substring(open + 1, close - open - 1), true));
				position = close + 1;
			}
			return tokens;
		}

		/// <summary>
		/// Joins pTokens: literals as they are, chevron tokens replaced by the onChevronToken result
		/// (kept as "&lt;key&gt;" when nothing handles them). No tokens give an empty string.
		/// </summary>
		public string GetString(List<IChevronToken> pTokens)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < pTokens.Count; i++)
			{
				Token token = pTokens[i] as Token;
				if (token != null && !token.isChevron)
				{
					text.Append(token.key);
				}
				else if (onChevronToken != null)
				{
					text.Append(onChevronToken(pTokens[i]));
				}
				else
				{
					text.Append('<').Append(pTokens[i].key).Append('>');
				}
			}
			return text.ToString();
		}
		#endregion

		#region Token
		/// <summary>
		/// A literal run (isChevron false) or a chevron token.
		/// </summary>
		private class Token : IChevronToken
		{
			public Token(string pKey, bool pIsChevron)
			{
				key = pKey;
				isChevron = pIsChevron;
			}

			public string key { get; private set; }
			public bool isChevron { get; private set; }
		}
		#endregion
	}
}
