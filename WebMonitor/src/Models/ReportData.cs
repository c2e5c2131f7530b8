/*
 * Turns report XML into a typed tree, where each element name picks a node class (report, head,
 * body, row, column, foot or wrapper). Unknown elements are dropped together with their subtree.
 * BaseNode.Create picks the class and calls Init, which copies the text and attributes and builds
 * recognised children through Create again. Each subclass's Init then indexes its direct children
 * into typed lists, and ReportData hides an empty trailing column through DisableCells. Empty
 * setters let XmlSerializer emit values such as Content, Head, Body and Foot while discarding
 * anything assigned back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace WebMonitor.Models
{
    [Serializable]
    public class BaseNode
    {
        /// <summary>
        /// Set only by Init, from the first child when that child is text. It stays null for
        /// elements that start with a child element or have no children.
        /// </summary>
        protected string _content;
        protected string _tagName;
        protected BaseNode _parent = null;

        /// <summary>
        /// Direct children in document order. ReportData.Init may replace this list with the
        /// children of a leading Fake node.
        /// </summary>
        protected List<BaseNode> _childs = new List<BaseNode>();
        protected IDictionary<string, string> _attributes = new Dictionary<string, string>();

        [XmlAttribute]
        public string Content
        {
            get { return _content; }
            set { /*Empty*/ }
        }

        /// <summary>
        /// Searches depth-first in pre-order: each child is tested before its own descendants, and
        /// matches are searched inside as well, so nested sections with the same tag all appear.
        /// The comparison is case-sensitive against the original element name.
        /// </summary>
        public List<T> GetChildsByTagName<T>(string tagName) where T:BaseNode
        {
            var retVal = new List<T>();
            foreach (var child in Childs)
            {
                if ((child.TagName == tagName) && (child is T))
                    retVal.Add((T)child);
                var retChilds = child.GetChildsByTagName<T>(tagName);
                retVal.AddRange(retChilds);
            }
            return retVal;
        }

        [XmlAttribute]
        public string TagName
        {
            get { return _tagName; }
        }

        [XmlIgnore]
        public BaseNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        protected void AddToChilds(BaseNode node)
        {
            _childs.Add(node);
            node.Parent = this;
        }

        [XmlIgnore]
        public List<BaseNode> Childs
        {
            get { return _childs; }
        }

        /// <summary>
        /// Appends matching direct children to the caller's list without clearing it first.
        /// </summary>
        protected void GetChilds<T>(IList<T> list) where T : BaseNode
        {
            foreach (var child in Childs)
            {
                if (child is T)
                {
                    list.Add((T) child);
                }
            }
        }

        protected T GetFirstChild<T>() where T : BaseNode
        {
            foreach (var child in Childs)
            {
                if (child is T)
                {
                    return (T)child;
                }
            }
            return null;
        }

        protected T GetLastChild<T>() where T:BaseNode
        {
            var childs = new List<T>();
            this.GetChilds(childs);
            if (childs.Count <= 0) return null;
            return childs[childs.Count - 1];
        }

        /// <summary>
        /// A missing key yields an empty string rather than null, so callers can Trim or compare
        /// the result directly.
        /// </summary>
        public string Attribute(string key)
        {
            return !_attributes.ContainsKey(key) ? String.Empty : _attributes[key];
        }

        protected static BaseNode Create(XmlNode element)
        {
            if (element == null) return null;
            BaseNode node = null;
            switch (element.Name.ToLower().Trim())
            {
                case "report":
                case "sreport":
                    node = new ReportData();
                    break;
                case "items":
                case "tblinfo":
                case "dishes":
                case "discs":
                case "pays":
                    // These section tags become ReportData only directly under an element named
                    // exactly report. The check is case-sensitive, so under sreport or anywhere
                    // else these sections are dropped along with their subtrees.
                    if (element.ParentNode == null) break;
                    if (element.ParentNode.Name != "report") break;
                    node = new ReportData();
                    break;
                case "rhead":
                case "srhead":
                    node = new Head();
                    break;
                case "rbody":
                case "srbody":
                    node = new Body();
                    break;
                case "rhrow":
                case "rbrow":
                case "srhrow":
                case "srbrow":
                case "srfrow":
                case "cashdate":
                    node = new Row();
                    break;
                case "rhcol":
                case "rbcol":
                case "srhcol":
                case "srbcol":
                case "srfcol":
                case "plan":
                case "tbl":
				case "tbls":
				case "parname":
				case "parval":
                    node = new Col();
                    break;
                case "srfoot":
                    node = new Foot();
                    break;
                case "stuff":
                    node = new Fake();
                    break;
            }
            // TagName keeps the original spelling, not the lower-cased, trimmed form used for
            // matching. Create returns null if Init returns false, though none of the Init methods
            // in this file do.
            if (node != null)
            {
                node._tagName = element.Name;
                if (!node.Init(element)) return null;
                return node;
            }
            return null;
        }

        public virtual bool Init(XmlNode e)
        {
            if (e.HasChildNodes && (e.FirstChild.NodeType == XmlNodeType.Text))
            {
                _content = e.FirstChild.Value;
            }
            foreach (XmlAttribute attribute in e.Attributes)
            {
                _attributes.Add(attribute.Name, attribute.Value);
            }
            // Text and comment nodes are skipped. Elements that Create does not recognise come
            // back null and are left out.
            foreach (XmlNode nd in e.ChildNodes)
            {
                if (nd.NodeType == XmlNodeType.Element)
                {
                    var i = Create(nd);
                    if (i != null)
                    {
                        AddToChilds(i);
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Built for stuff elements and carries only children. When it is a report's first child,
    /// ReportData.Init lifts those children into the report.
    /// </summary>
    [Serializable]
    public class Fake : BaseNode { }

    [Serializable]
    public class Col : BaseNode
    {
        /// <summary>
        /// Set by ReportData.DisableCells. Row.RemoveDisableCells then drops the columns marked
        /// this way.
        /// </summary>
        private bool _disabled = false;
        private List<Col> _cols = new List<Col>();

        [XmlAttribute]
        public bool Disabled
        {
            get { return _disabled; }
            set { _disabled = value; }
        }

        [XmlArray]
        [XmlArrayItem(typeof(Col))]
        public List<Col> Cols
        {
            get { return _cols; }
        }

        public override bool Init(XmlNode el)
        {
            base.Init(el);
            GetChilds(_cols);
            // A column without nested columns ends up with Cols null rather than empty, so code
            // that reads nested columns has to check for null.
            if (_cols.Count == 0) _cols = null;
            return true;
        }
    }

    [Serializable]
    public class Row : BaseNode
    {
        /// <summary>
        /// Filled by Body.Init with the reports found in the element that follows this row.
        /// Row.Init never fills it.
        /// </summary>
        private List<ReportData> _subReports = new List<ReportData>();
        private List<Col> _cols = new List<Col>();

        [XmlIgnore]
        public bool HaveSubReports
        {
            get { if (_subReports == null) return false; return _subReports.Count > 0; }
            set { /*Empty*/}
        }

        [XmlArray]
        [XmlArrayItem(typeof (ReportData))]
        public List<ReportData> SubReports
        {
            get { return _subReports; }
            set { _subReports = value; }
        }

        [XmlArray]
        [XmlArrayItem(typeof(Col))]
        public List<Col> Cols
        {
            get { return _cols; }
        }

        public override bool Init(XmlNode node)
        {
            base.Init(node);
            GetChilds(_cols);
            return true;
        }

        /// <summary>
        /// Disabled columns are collected first and removed afterwards, because a List cannot
        /// change while it is being enumerated. Removing each one from both Childs and Cols keeps
        /// the two lists consistent.
        /// </summary>
        public void RemoveDisableCells()
        {
            IList<Col> toRemove = new List<Col>();
            foreach (var col in Cols)
            {
                if (col.Disabled)
                {
                    toRemove.Add(col);
                }
            }
            foreach (var col in toRemove)
            {
                Childs.Remove(col);
                Cols.Remove(col);
            }
        }
    }

    [Serializable]
    public class Head : BaseNode
    {
        private List<Col> _cols = new List<Col>();

        private Row _row;
        [XmlElement]
        public Row Row
        {
            get { return _row; }
            set { /*Empty*/ }
        }

        [XmlIgnore]
        public List<Col> Cols
        {
            get { return _cols; }
        }

        public override bool Init(XmlNode node)
        {
            base.Init(node);
            // Only the first Row child counts. Cols then refers to that row's own list, so
            // removing cells from the row also shrinks Cols. With no row, Cols stays empty and Row
            // stays null.
            var row = GetFirstChild<Row>();
            if (row != null)
            {
                _row = row;
                _cols = row.Cols;
            }
            return true;
        }

        [XmlIgnore]
        public Col LastCol
        {
            get
            {
                int count = Cols.Count;
                if (count == 0) return null;
                return Cols[count - 1];
            }
        }
    }

    [Serializable]
    public class Body : BaseNode
    {
        private List<Row> _rows = new List<Row>();

        [XmlArray]
        [XmlArrayItem(typeof(Row))]
        public List<Row> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Skips base.Init, so a body keeps no text or attributes of its own and builds its
        /// children here.
        /// </summary>
        public override bool Init(XmlNode e)
        {
            foreach (XmlNode nd in e.ChildNodes)
            {
                var newNode = Create(nd);
                if (newNode != null)
                {
                    // An element whose direct children include reports is not added as a row. Its
                    // reports become sub-reports of the row added just before it. For example,
                    // rbrow A followed by an element holding a report leaves Childs with only A,
                    // and A.SubReports with that report. If no row came first, those reports are
                    // discarded.
                    var subReports = new List<ReportData>();
                    foreach (var child in newNode.Childs)
                    {
                        if (child is ReportData)
                        {
                            subReports.Add((ReportData)child);
                        }
                    }
                    if (subReports.Count > 0)
                    {
                        var row = GetLastChild<Row>();
                        if (row != null)
                        {
                            foreach (var subReport in subReports)
                            {
                                row.SubReports.Add(subReport);
                            }
                        }
                    }
                    else
                    {
                        AddToChilds(newNode);    
                    }
                }
            }
            GetChilds(_rows);
            return true;
        }
    }

    /// <summary>
    /// Footer section built from srfoot, reading its first row and columns the way Head does.
    /// Because a Foot is also a Head, GetFirstChild&lt;Head&gt; in ReportData.Init returns a foot
    /// that appears before any head.
    /// </summary>
    [Serializable]
    public class Foot : Head { }

    [Serializable]
    public class ReportData : BaseNode
    {	
        private List<Row> _rows = new List<Row>();
        private List<Col> _cols = new List<Col>();
        private List<ReportData> _reports = new List<ReportData>();

        private Head _head;
        [XmlElement]
        public Head Head
        {
            get { return _head; }
            set { /*Empty*/ }
        }

        private Body _body;
        [XmlElement]
        public Body Body
        {
            get { return _body; }
            set { /*Empty*/ }
        }

        private Foot _foot;
        [XmlElement]
        public Foot Foot
        {
            get { return _foot; }
            set { /*Empty*/ }
        }

        [XmlArray]
        [XmlArrayItem(typeof(Row))]
        public List<Row> Rows
        {
            get { return _rows; }
        }

        [XmlArray]
        [XmlArrayItem(typeof(Col))]
        public List<Col> Cols
        {
            get { return _cols; }
        }

        [XmlIgnore]
        public List<ReportData> Reports
        {
            get { return _reports; }
        }

        /// <summary>
        /// Runs only when Head and Body both exist. If the last header cell has no text, it is
        /// marked disabled. Every body cell at the index of a disabled header cell is then marked,
        /// and all marked cells are removed. For example, header cells Name, Qty and an empty third
        /// cell give index 2, so each body row with at least three cells loses its third cell, and
        /// the header keeps two. LastCol is non-null only when Head.Row exists, so Head.Row is set
        /// by the removal step.
        /// </summary>
        protected void DisableCells()
        {
            var headCols = Head.Cols;
            var lastHeadCol = Head.LastCol;
            if (lastHeadCol == null) return;
            if (string.IsNullOrEmpty(lastHeadCol.Content))
            {
                lastHeadCol.Disabled = true;
            }
            var emptyIdxs = new List<int>();
            foreach (var headCol in headCols)
            {
                if (headCol.Disabled)
                {
                    emptyIdxs.Add(headCols.IndexOf(headCol));
                }
            }
            foreach (var idx in emptyIdxs)
            {
                foreach (var row in Body.Rows)
                {
                    // Rows too short to have a cell at this index are left unchanged.
                    if (idx <= (row.Cols.Count - 1))
                    {
                        row.Cols[idx].Disabled = true;
                    }
                }
            }
            Head.Row.RemoveDisableCells();
            foreach (var row in Body.Rows)
            {
                row.RemoveDisableCells();
            }
        }

        /// <summary>
        /// Malformed XML or any other exception yields null, and so does a root element that is
        /// neither report nor sreport. The inner Create call resolves to BaseNode.Create(XmlNode)
        /// by its argument type.
        /// </summary>
        public static ReportData Create(string xml)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                var node = Create(doc.DocumentElement);
                if (node is ReportData)
                    return (ReportData)node;
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override bool Init(XmlNode e)
        {
            base.Init(e);
            // A leading stuff wrapper is flattened: its children replace this node's child list,
            // so Head, Body and the typed lists below are found through it. The moved nodes keep
            // the wrapper as their Parent.
            var firstChild = _childs.Count > 0 ? _childs[0] : null;
            if (firstChild is Fake)
            {
                _childs = firstChild.Childs;
            }
            _head = GetFirstChild<Head>();
            _body = GetFirstChild<Body>();
            _foot = GetFirstChild<Foot>();
            GetChilds(_rows);
            GetChilds(_cols);
            GetChilds(_reports);
            // Both paths return true. The check only decides whether an empty trailing column is
            // pruned.
            if ((Head != null) && (Body != null))
            {
                DisableCells();
                return true;
            }
            return true;
        }
    }
}
