/*
 * Base classes for XML-mapped records that carry an integer Id attribute and can be looked up by
 * Id, plus an optional Code that is written only when it has a value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common.Tools;

namespace XMLInterface.Models
{
    [Serializable]
    public class BaseMap
    {
        [XmlAttribute]
        public int Id { get; set; }

        protected T FindById<T>(List<T> ls) where T : BaseMap
        {
            return FindById(Id, ls);
        }

        /// <summary>
        /// A null list yields null instead of throwing; List.Find returns the first item with a
        /// matching Id, or null if none matches.
        /// </summary>
        protected static T FindById<T>(int id, List<T> ls) where T : BaseMap
        {
            if (ls == null)
                return null;

            return ls.Find(i => i.Id == id);
        }
    }

    [Serializable]
    public class BaseMapWithCode : BaseMap
    {
        [XmlIgnore]
        public int? Code { get; set; }

        [XmlAttribute("Code")]
        public string CodeSerialized
        {
            get { return Code.ToString(); }
            set { Code = ParseHelper.GetInt(value); }
        }

        /// <summary>
        /// XmlSerializer checks ShouldSerializeCodeSerialized before writing CodeSerialized, so a
        /// null Code leaves the Code attribute out entirely.
        /// </summary>
        public bool ShouldSerializeCodeSerialized()
        {
            return Code.HasValue;
        }
    }
}
