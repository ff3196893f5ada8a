/*
 * Reads a tab-separated text table once in Awake and answers lookups in the language chosen in the
 * options. It reads that option again on every call, so a change takes effect on the next lookup.
 * The header columns after the first are the language ids, and each later row maps a key to one
 * text per language in the same order. SetNextLocalization and SetPrevLocalization cycle the
 * stored id, and the number and currency helpers build on GetTextByKey.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Localization {
	public class LocalizationManager : MonoSingleton<LocalizationManager> {

		// One line per key: key<TAB>text of the first language<TAB>text of the second...; the first line holds the language ids
		private const string STRINGS_FILE_NAME = "Localization.tsv";
		private const char SEPARATOR = '\t';
		private const string ERROR_KEY_TEXT = "[ERROR KEY ";

		private string[] localizations;
		private Dictionary<string, string[]> texts;

		public string Localization => localizations[GetLocalizationIndex()];

		private void Awake() {
			string[] lines = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, STRINGS_FILE_NAME));
			localizations = lines[0].Split(SEPARATOR).Skip(1).ToArray();
			texts = new Dictionary<string, string[]>();
			// Blank lines are skipped. A key that appears twice keeps the later row, because the
			// indexer overwrites.
			foreach (string line in lines.Skip(1).Where(x => x.Length > 0)) {
				string[] columns = line.Split(SEPARATOR);
				// The two characters backslash and n in the file become a real newline in the
				// text.
				texts[columns[0]] = columns.Skip(1).Select(x => x.Replace("\\n", "\n")).ToArray();
			}
		}

		// The chosen language is stored in the options; "" (or an unknown id) means the first one
		private int GetLocalizationIndex() {
			return Math.Max(0, Array.IndexOf(localizations, OptionsService.LocalizationId));
		}

		public string GetTextByKey(string key) {
			string[] localizedTexts;
			// A null key, or one not in the table, gives "[ERROR KEY key]" instead of throwing.
			// For example, a missing key foo shows [ERROR KEY foo].
			if (key != null && texts.TryGetValue(key, out localizedTexts)) {
				return localizedTexts[GetLocalizationIndex()];
			}
			return ERROR_KEY_TEXT + key + "]";
		}

		public void SetNextLocalization() {
			// Wraps around. With ids [en, it] and it selected, (1 + 1) % 2 = 0 selects en.
			OptionsService.LocalizationId = localizations[(GetLocalizationIndex() + 1) % localizations.Length];
		}

		public void SetPrevLocalization() {
			// Adding Length before subtracting 1 keeps the value non-negative. From index 0 with
			// two languages, (0 + 2 - 1) % 2 = 1, the last language.
			OptionsService.LocalizationId = localizations[(GetLocalizationIndex() + localizations.Length - 1) % localizations.Length];
		}

		public string GetLocalizedStringForNumber(long number) {
			// The group separator comes from the table for the current language. "#,0" groups by
			// thousands and shows no decimals, so a "." separator turns 1234567 into 1.234.567.
			return number.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = GetTextByKey("numberGroupSeparator") });
		}

		public string GetLocalizedStringForCurrency(long amount) {
			// The sign goes before the currency character, and the digits are formatted from the
			// absolute value. With a "," separator, -1500 gives "-", the currency character, then
			// 1,500.
			return (amount < 0 ? "-" : "") + TextService.GetCurrencyCharacter() + GetLocalizedStringForNumber(Math.Abs(amount));
		}
	}
}
