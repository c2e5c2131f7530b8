/*
 * Each Update replaces the modifier list with entries read from the TModifier elements nested
 * under each reference item's RIChildItems. An entry needs a nonzero Ident, and a missing Dish
 * becomes 0. ModifierInfos returns ObjectCopier.Clone of the list, taken under locker.
 */
#region Using directives

using System.Collections.Generic;
using System.Xml;
using Common.Tools;

using XMLInterface.Models;

#endregion

namespace XMLInterface.Sources
{
    public class ModifiersSource : RK7DataSource
	{
        List<ModifierInfo> _modifierInfos = new List<ModifierInfo>();
		
		public ModifiersSource(IRK7Data data)
			: base(data)
		{
		}
		
        private ModifierInfo CreateModifierInfo(int? id, string name, int? dishId)
        {
            if (!id.HasValue || id.Value == 0) return null;
            return new ModifierInfo { Id = id.Value, Name = name, DishId = dishId.HasValue ? dishId.Value : 0 };
        }

		#region RK7DataSource
		protected override void Update(params object[] list)
		{
            QryResult qr = _data.Modifiers();
            XmlDocument doc = qr.XmlDoc;

            // Clearing before parsing means the list holds only entries from the latest reply.
            _modifierInfos.Clear();

            XmlNodeList nodes = doc.SelectNodes("//RK7Reference/Items/Item/RIChildItems/TModifier");
            foreach (XmlNode node in nodes)
            {
                int? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
                string name = XmlHelper.XmlAttribute(node, "Name");
                int? dishId = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Dish"));

                ModifierInfo modifier = CreateModifierInfo(id, name, dishId);
                
                if (modifier != null) _modifierInfos.Add(modifier);              
            }
		}
		#endregion

        public List<ModifierInfo> ModifierInfos
        {
            get
            {
                lock (locker)
                {
                    return ObjectCopier.Clone(_modifierInfos);
                }
            }
        }
	}
}
