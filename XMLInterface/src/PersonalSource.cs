/*
 * Rebuilds the Personal list on every Update from the reference query. It keeps only items whose
 * Status is "3" and that have a nonzero Ident and a parseable Code. The Personal property returns
 * ObjectCopier.Clone of the list, taken under locker.
 */
#region Using directives

using System.Collections.Generic;
using System.Xml;
using Common.Tools;

using XMLInterface.Models;
#endregion

namespace XMLInterface
{
    public class PersonalSource : RK7DataSource
    {
        private List<Personal> _personal = new List<Personal>();
        private static class Factory
        {
            public static Personal CreatePersonal(int? id, int? code, string name,string status)
            {
                if(status!="3")return null;
                // An Ident of 0 is treated the same as a missing one and rejected.
                if (!id.HasValue || id.Value == 0) return null;
                if (!code.HasValue) return null;
                return new Personal { Id = id.Value, Code = code.Value, Name = name };
            }
        }

        public PersonalSource(IRK7Data data)
            : base(data)
        {
        }

        #region RK7DataSource
        protected override void Update(params object[] list)
        {
            QryResult qr = _data.Personal();
            XmlDocument doc = qr.XmlDoc;

            // The list is cleared and refilled on each Update, so entries that vanish from the
            // reference also vanish from the list.
            _personal.Clear();

            XmlNodeList nodes = doc.SelectNodes("//RK7Reference/Items/Item");
            foreach (XmlNode node in nodes)
            {
                string status = XmlHelper.XmlAttribute(node, "Status"); //Active (чистый) == 3
                int? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
                int? code = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Code"));
                string name = XmlHelper.XmlAttribute(node, "Name");

                Personal personal = Factory.CreatePersonal(id, code, name,status);
                if (personal != null) _personal.Add(personal);
            }

        }
        #endregion

        public List<Personal> Personal
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone(_personal);
                }
            }
        }
    }
}
