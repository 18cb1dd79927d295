// Stand-in for I2 Localization (I2.Loc): terms read from the game's table, Resources/localization.tsv (key<TAB>text).
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class ScriptLocalization {
		static Dictionary<string, string> terms;

		/// <summary>
		/// There is one text per term: unlike I2, no current language chooses among translations.
		/// </summary>
		public static string Get (string term) {
			if (terms == null) {
				terms = new Dictionary<string, string> ();
				foreach (string line in File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "localization.tsv"))) {
					int tab = line.IndexOf ('\t');
					if (tab > 0) {
						terms[line.Substring (0, tab)] = line.Substring (tab + 1);
					}
				}
			}
			return terms.TryGetValue (term, out string text) ? text : null;
		}
	}
}
