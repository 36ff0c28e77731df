// Stand-in for the Arabic text fixer: reverses for right-to-left display, optionally drops tashkeel
// and writes Hindu digits; no contextual letter shaping.
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (text == null) return string.Empty;
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = text.Length - 1; i >= 0; i--) {
				char c = text[i];
				if (char.IsLowSurrogate(c) && i > 0 && char.IsHighSurrogate(text[i - 1])) {
					sb.Append(text[i - 1]).Append(c);
					i--;
					continue;
				}
				if (!showTashkeel && c >= '\u064B' && c <= '\u0652') continue;
				if (useHinduNumbers && c >= '0' && c <= '9') c = (char)('\u0660' + (c - '0'));
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
