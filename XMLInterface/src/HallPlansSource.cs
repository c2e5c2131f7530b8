/*
 * Builds the in-memory model of hall plans and their tables from three XML queries made through
 * _data, then saves each plan's image to disk. Update first creates the plans and their placed
 * tables. It then adds tables that are bound to a plan but not drawn on its map. Finally it uses
 * the full table list to fill in codes and names, drop group tables and drop tables that the list
 * did not return. Plans are then re-added in code order, and any plan whose image cannot be saved
 * is removed. SetDirectories must run before Update for images to be written and ImagePath to be
 * set; readers get a cloned list through Plans.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Common.Tools;
using XMLInterface.Models;


namespace XMLInterface
{
	/// <summary>
	/// Структуры: план, стол
	/// </summary>
	public class HallPlansSource : RK7DataSource 
	{
		/// <summary>
		/// Keyed by plan Ident; Update clears and refills it each time the first query succeeds.
		/// </summary>
		private IDictionary<Int32, HallPlan> _plans = new Dictionary<int, HallPlan>(); //значения идентификаторов RK7 (Ident)
		/// <summary>
		/// Holds tables that the full table list returns but no plan contains; it is only added to,
		/// never cleared here, and Plans does not return it.
		/// </summary>
		private HallPlan _nullPlan = new HallPlan() { Id = 0, Code = null, Name = "_Null_Plan_" };
		private String _hallPlansDir;
		private String _hallPlansVDir;

		#region Constructors
		public HallPlansSource(IRK7Data data) 
			: base(data)
		{ }
		#endregion

		#region Methods
		/// <summary>
		/// Creates the image directory when it is missing; both values are read only by Update, so
		/// a change takes effect on the next refresh.
		/// </summary>
		public void SetDirectories(String hallPlansDir, String hallPlansVDir)
		{
			_hallPlansDir = hallPlansDir;
			if (!Directory.Exists(_hallPlansDir))
				Directory.CreateDirectory(_hallPlansDir);
			_hallPlansVDir = hallPlansVDir;
		}

		/// <summary>
		/// Searches the plans in enumeration order and returns the first match, or null when no
		/// plan holds the id.
		/// </summary>
		private HallTable GetTableById(Int32 id)
		{
			foreach (HallPlan plan in this._plans.Values)
			{
				if (plan.Tables.ContainsKey(id))
				{
					return plan.Tables[id];
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the id from every plan that holds it, not just the first.
		/// </summary>
		private void DeleteTableById(Int32 id)
		{
			foreach (HallPlan plan in this._plans.Values)
			{
				if (plan.Tables.ContainsKey(id))
				{
					plan.Tables.Remove(id);
				}
			}
		}

		/// <summary>
		/// Puts plans with a null Code first, then sorts by ascending Code; codes null, 5, 2 give
		/// null, 2, 5. The pairs are sorted in a list because a dictionary cannot be sorted in
		/// place, and are then re-added in that order.
		/// </summary>
		private void SortPlansByCode()
		{
			List<KeyValuePair<int, XMLInterface.Models.HallPlan>> list = new List<KeyValuePair<int, HallPlan>>(_plans);
			list.Sort(
				(firstPair,
				nextPair) =>
				{
					if (firstPair.Value.Code == null)
					{
						if (nextPair.Value.Code == null) return 0;
						return -1;
					}
					if (nextPair.Value.Code == null) return 1;
					if (firstPair.Value.Code == nextPair.Value.Code) return 0;
					if (firstPair.Value.Code < nextPair.Value.Code) return -1;
					return 1;
				}
			);
			this._plans.Clear();
			list.ForEach(this._plans.Add);
		}

		protected override void Update(params object[] list)
		{
			// Получение планов
			QryResult r = this._data.HallPlansOnTheMap();

			XmlDocument doc = r.XmlDoc;

			// If this first query fails, the previous plans are kept, because the clear below has
			// not run yet.
			if (r.StatusAttrValue != "Ok") return;

			XmlNodeList nodeList = doc.SelectNodes("//RK7Reference/Items/Item");
			this._plans.Clear();
			foreach (XmlNode node in nodeList)
			{
				Int32? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
				String status = XmlHelper.XmlAttribute(node, "Status"); 
				String activeHierarchy = XmlHelper.XmlAttribute(node, "ActiveHierarchy"); 
				String name = XmlHelper.XmlAttribute(node, "Name"); 
				Int32? code = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Code")); 

				// The factory returns null unless Status is "3" and ActiveHierarchy is "1", so
				// other plans and their tables are skipped.
				HallPlan plan = Factory.CreateHallPlan(id, code, name, status, activeHierarchy, _hallPlansVDir); // Создаём и заполняем план
				if (plan != null)
				{
					// Dictionary.Add throws on a duplicate Ident, and so does the table Add below.
					this._plans.Add(plan.Id, plan);

					// Столы зала
					
					if (node.FirstChild != null && node.FirstChild.FirstChild != null)
					{
						// Tables are read from the grandchildren of the plan node, whatever the
						// two wrapping elements are named.
						XmlNodeList table_nodes = node.FirstChild.FirstChild.ChildNodes;
						foreach (XmlNode t in table_nodes)
						{
							id = ParseHelper.GetInt(XmlHelper.XmlAttribute(t, "Ident"));
							Int32? left = ParseHelper.GetInt(XmlHelper.XmlAttribute(t, "Left"));
							Int32? top = ParseHelper.GetInt(XmlHelper.XmlAttribute(t, "Top"));
							uint? imageIndex = ParseHelper.GetUInt(XmlHelper.XmlAttribute(t, "ImageIndex"));
							String text = XmlHelper.XmlAttribute(t, "Text");

							HallTable tbl = Factory.CreateHallTable(id, left, top, imageIndex, text, placed: true); // Создаём и заполняем таблицу
							if (tbl != null)
							{
								// Добавляем таблицу в соответствующий план зала
								plan.Tables.Add(tbl.Id, tbl);
							}
						}
					}
				}

			}

			// Получение размещённых на плане залов
			r = this._data.HallPlansOnTheMapWithBindedTables();

			doc = r.XmlDoc;

			// If this query or the third one fails, the method returns with the plans of the first
			// pass kept as they are, unfiltered and unsorted.
			if (r.StatusAttrValue != "Ok") return;
			nodeList = doc.SelectNodes("//RK7Reference/RIChildItems/THallPlan");

			foreach (XmlNode node in nodeList)
			{
				Int32? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
				if (id.HasValue && this._plans.ContainsKey(id.Value))
				{
					HallPlan plan = this._plans[id.Value];
					// Only plans that have a Code get unplaced tables.
					if (plan.Code.HasValue)
					{
						if (node.FirstChild != null && node.FirstChild.Name == "RIChildItems")
						{
							XmlNodeList children = node.FirstChild.ChildNodes;
							foreach (XmlNode child in children)
							{
								id = ParseHelper.GetInt(XmlHelper.XmlAttribute(child, "Ident"));
								String name = XmlHelper.XmlAttribute(child, "Name");
								// Unplaced tables get Left and Top of -1, since the factory turns
								// only null coordinates into 0; an id that is already present
								// keeps its placed entry.
								if (id.HasValue)
								{
									// Для новых столов, может не быть такой записи в дереве! 	
									if (!plan.Tables.ContainsKey(id.Value))
									{
										// Создаём стол не размещённый на плане
										HallTable tbl = Factory.CreateHallTable(id, -1, -1, null, text: name, placed: false);

										if (tbl != null)
											plan.Tables.Add(tbl.Id, tbl);
									}
								}
							}
						}
					}
				}
			}

			r = this._data.AllTables();

			doc = r.XmlDoc;

			if (r.StatusAttrValue != "Ok") return;

			// The double slash matches Items at any depth below RK7Reference.
			nodeList = doc.SelectNodes("//RK7Reference//Items/Item");
			List<HallTable> allTables = new List<HallTable>();
			foreach (XmlNode node in nodeList)
			{
				String useKind = XmlHelper.XmlAttribute(node, "TableUseKind");
				Int32? id = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Ident"));
				if (!id.HasValue) continue;
				Int32? code = ParseHelper.GetInt(XmlHelper.XmlAttribute(node, "Code"));
				String name = XmlHelper.XmlAttribute(node, "Name");

				// Group tables (TableUseKind "2") are removed from all plans and never reach
				// allTables.
				if (useKind == @"2") // Группа столиков (столик, но без пользовательской активности)
				{
					DeleteTableById(id.Value);
					continue;
				}

				// A table found in a plan gets its Code and Name here; the earlier passes left
				// them null and empty.
				HallTable tbl = GetTableById(id.Value);
				if (tbl != null)
				{
					tbl.Code = code;
					tbl.Name = name;
					allTables.Add(tbl);
				}
				else
				{
					// Tables with no plan go to _nullPlan with Placed null; the indexer replaces
					// an entry with the same id instead of throwing.
					tbl = Factory.CreateHallTable(id, null, null, null);
					_nullPlan.Tables[tbl.Id] = tbl;
				}
				// With no plans loaded, the method returns after the first item, before the
				// pruning, sorting and image steps.
				if (_plans.Count == 0) return;
			}

			// Removes from each plan the tables that the full list did not return; removals are
			// collected first because a dictionary cannot change while it is being enumerated.
			foreach (HallPlan plan in this._plans.Values)
			{
				List<HallTable> tables = new List<HallTable>();
				foreach (HallTable table in plan.Tables.Values)
				{
					if (!allTables.Contains(table))
					{
						tables.Add(table);
					}
				}
				tables.ForEach((table) => { plan.Tables.Remove(table.Id); });
			}

			SortPlansByCode();
			if (!String.IsNullOrEmpty(_hallPlansDir))
			{
				// Every file in the directory is deleted before the images are fetched again.
				Array.ForEach(Directory.GetFiles(_hallPlansDir), File.Delete); //Удаляем все файлы схем залов
				List<int> hallPlanDeletedIds = new List<int>();
				foreach (KeyValuePair<int, HallPlan> pair in this._plans)
				{
					// A plan whose image HallImage cannot provide is removed after the loop, for
					// the same enumeration reason.
					if (!_data.HallImage(pair.Key, Path.Combine(_hallPlansDir, pair.Value.ImageFile))) //Сохраняем схему зала, если не получаем её, то удаляем зал
						hallPlanDeletedIds.Add(pair.Key);
				}
				hallPlanDeletedIds.ForEach((pId) => { _plans.Remove(pId); });
			}
		}

		/// <summary>
		/// Copies the value references under the lock and returns ObjectCopier.Clone of that list;
		/// the setter ignores assignments.
		/// </summary>
		public List<HallPlan> Plans
		{
			get
			{
				List<HallPlan> src;
				List<HallPlan> copy;

				lock (locker)
				{
					src = new List<HallPlan>(this._plans.Values); //Копируем ссылки до создания копии, чтобы успеть захватить блокировку
					copy = ObjectCopier.Clone(src);
				}
				return copy;
			}

			set
			{
			}
		}

		#endregion

		#region Factory
		private static class Factory
		{
			/// <summary>
			/// Returns null for a null id. Null coordinates and image index become 0, Code stays
			/// null and Name empty. Placed defaults to null, replacing the constructor's true, so a
			/// table made without it falls in neither PlacedTables nor NotPlacedTables.
			/// </summary>
			public static HallTable CreateHallTable(Int32? id, Int32? left, Int32? top, UInt32? imageIndex, String text = "", bool? placed = null)
			{
				if (id == null) return null;
				HallTable t =
					new HallTable
					{
						Id = id.Value,
						Left = left != null ? left.Value : 0,
						Top = top != null ? top.Value : 0,
						ImageIndex = imageIndex != null ? imageIndex.Value : 0,
						Code = null,
						Name = String.Empty,
						Text = text,
						Placed = placed
					};
				return t;
			}

			/// <summary>
			/// Example: imagePath "img\halls\" and id 7 give "img\halls\/ImageHall_7.jpg", then
			/// "img/halls//ImageHall_7.jpg", and finally "img/halls/ImageHall_7.jpg".
			/// </summary>
			public static HallPlan CreateHallPlan(Int32? id, Int32? code, String name, String status, String activeHierarchy, String imagePath)
			{
				if (id == null || String.IsNullOrEmpty(status) || String.IsNullOrEmpty(activeHierarchy)) return null;
				if (status != "3" || activeHierarchy != "1") return null;
				HallPlan plan = new HallPlan
				{
					Id = id.Value,
					Code = code,
					Name = name ?? String.Empty,
					ImageFile = String.Format("ImageHall_{0}.jpg", id)
				};
				if (!String.IsNullOrEmpty(imagePath))
				{
					plan.ImagePath = String.Format("{0}{1}{2}", imagePath, "/", plan.ImageFile).Replace("\\","/").Replace("//","/");
				}
				return plan;
			}
		}
		#endregion
	}
}
