// Stand-in for the ActiproSoftware syntax editor's language definitions. The XML read by
// Document.LoadLanguageFromXml is this stand-in's own plain format:
//   <Language>
//     <Trigger Key="MemberListTrigger" Character="." />   typing the character raises TriggerActivated
//     <LineComment Start="#" />                           text from Start to the line end is a comment
//     <String Delimiter="&quot;" />                        string literal delimiter (default ")
//     <Character Delimiter="'" />                          character literal delimiter (default none)
//     <Style Key="StringToken" ForeColor="Maroon" />      tokens of that key are drawn in that colour
//   </Language>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>A character that raises TriggerActivated when typed.</summary>
    public class Trigger
    {
        private readonly string m_key;
        private readonly char m_character;

        internal Trigger(string key, char character)
        {
            m_key = key;
            m_character = character;
        }

        public string Key
        {
            get { return m_key; }
        }

        public char Character
        {
            get { return m_character; }
        }
    }

    internal class Language
    {
        internal readonly List<Trigger> Triggers = new List<Trigger>();
        internal readonly List<string> LineComments = new List<string>();
        internal char StringDelimiter = '"';
        internal char CharacterDelimiter = '\0';
        internal readonly Dictionary<string, Color> Styles = new Dictionary<string, Color>();

        internal static Language Read(Stream stream)
        {
            Language language = new Language();
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                switch (element.Name)
                {
                    case "Trigger":
                        language.Triggers.Add(new Trigger(element.GetAttribute("Key"), FirstChar(element, "Character")));
                        break;
                    case "LineComment":
                        language.LineComments.Add(element.GetAttribute("Start"));
                        break;
                    case "String":
                        language.StringDelimiter = FirstChar(element, "Delimiter");
                        break;
                    case "Character":
                        language.CharacterDelimiter = FirstChar(element, "Delimiter");
                        break;
                    case "Style":
                        language.Styles[element.GetAttribute("Key")] = Color.FromName(element.GetAttribute("ForeColor"));
                        break;
                }
            }
            return language;
        }

        private static char FirstChar(XmlElement element, string attribute)
        {
            string value = element.GetAttribute(attribute);
            if (value.Length != 1)
            {
                throw new FormatException(string.Format("<{0} {1}=...> needs one character.", element.Name, attribute));
            }
            return value[0];
        }

        /// <summary>The line comment start found at offset, or null.</summary>
        internal string LineCommentAt(string text, int offset)
        {
            foreach (string start in LineComments)
            {
                if (start.Length > 0 && string.CompareOrdinal(text, offset, start, 0, start.Length) == 0)
                {
                    return start;
                }
            }
            return null;
        }

        internal Trigger TriggerFor(char c)
        {
            foreach (Trigger trigger in Triggers)
            {
                if (trigger.Character == c)
                {
                    return trigger;
                }
            }
            return null;
        }
    }
}
