/*
 * Loads menu items from one AllMenuItems query into a list and hands out cloned copies of it.
 * Update rebuilds the list from scratch on every call and keeps only items with a non-zero Ident.
 * MenuItemInfos copies the list under the lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Common.Tools;
using XMLInterface.Models;

namespace XMLInterface.Sources
{
    public class MenuSource : RK7DataSource
    {
        #region Fields

        private List<MenuItemInfo> _menuItemInfos = new List<MenuItemInfo>();


        #endregion Fields

        #region Constructors

        public MenuSource(IRK7Data data)
            : base(data)
        {
            
        }
        
        #endregion Constructors

        #region Methods
        private MenuItemInfo CreateMenuItem(Int32? id,Int32? code,String name,Int32? qntDecDigits)
        {
            // Items with no Ident or Ident 0 are dropped. DigNum is clamped: 2 stays 2, while
            // null, -1 or 5 become 0.
            if (id == null || id.Value == 0) return null;
            MenuItemInfo dish = new MenuItemInfo
            {
                Id = id.Value,
                Code = code,
                Name = name,
                DigNum = (qntDecDigits == null || qntDecDigits.Value < 0 || qntDecDigits > 3) ? 0 : qntDecDigits.Value
            };

            return dish;
        }

        protected override void Update(params object[] list)
        {
            QryResult r = this._data.AllMenuItems();
            XmlDocument doc = r.XmlDoc;
            // Unlike HallPlansSource, the query status is not checked, and the list is cleared
            // before parsing, so a reply without items leaves it empty.
            this._menuItemInfos.Clear();
            XmlNodeList Nodes = doc.SelectNodes("//RK7Reference/Items/Item");

            foreach (XmlNode node in Nodes)
            {
                int? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
                int? code = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Code"));
                String name = XmlHelper.XmlAttribute(node, "Name");
                int? digits = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "QntDecDigits"));
                MenuItemInfo m = CreateMenuItem(id,code,name,digits);
                if (m != null) _menuItemInfos.Add(m);
            }

        }

        #endregion Methods

        #region Properties
        /// <summary>
        /// Returns ObjectCopier.Clone of the list, taken under the lock.
        /// </summary>
        public List<MenuItemInfo> MenuItemInfos
        {
            get
            {
                List<MenuItemInfo> copy;
                lock (locker)
                {
                    copy = ObjectCopier.Clone(this._menuItemInfos);
                }
                return copy;
            }
        }
        #endregion Properties
    }
}
