using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// The texts of one language, read from Resources/sm_gameTexts.xml:
    /// &lt;texts&gt;&lt;t id="TID_YES" en="Yes" de="Ja" es=".." it=".." fr=".." pt=".." br=".." tr=".."/&gt;...&lt;/texts&gt;,
    /// one attribute a language (languageCodes, indexed by BMUserCareer.languageId); a missing one falls back to "en".
    /// </summary>
    public static class BMLanguagePack
    {
        public const string ResourceName = "sm_gameTexts";

        /// <summary>Attribute of each languageId: 0 English, 1 German, 2 Spanish, 3 Italian, 4 French,
        /// 5 Portuguese, 6 Brazilian Portuguese, 7 Turkish.</summary>
        static readonly string[] languageCodes = { "en", "de", "es", "it", "fr", "pt", "br", "tr" };

        static Dictionary<string, string> texts;

        public static void Create(Stream stream, int languageId)
        {
            string code = languageCodes[Mathf.Clamp(languageId, 0, languageCodes.Length - 1)];
            XmlDocument document = new XmlDocument();
            document.Load(stream);

            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || !element.HasAttribute("id"))
                {
                    continue;
                }
                string text = element.GetAttribute(code);
                if (text.Length == 0)
                {
                    text = element.GetAttribute(languageCodes[0]);
                }
                table[element.GetAttribute("id")] = text;
            }
            texts = table;
        }

        /// <summary>The text of id in the current language; the id itself if it has no text.</summary>
        public static string GetTranslatedString(string id)
        {
            if (id == null)
            {
                return string.Empty;
            }
            if (texts == null)
            {
                TextAsset textAsset = Resources.Load(ResourceName) as TextAsset;
                if (textAsset == null)
                {
                    return id;
                }
                Create(new MemoryStream(textAsset.bytes), BMUserCareer.languageId);
            }
            string text;
            return texts.TryGetValue(id, out text) ? text : id;
        }
    }
}
