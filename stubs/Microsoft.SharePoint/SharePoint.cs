// Stand-in for the part of SharePoint 2010's server object model (Microsoft.SharePoint.dll) that
// the Lorlevo and AlleRix pages call. SharePoint cannot be had here: this keeps one site
// collection per web URL in memory for the life of the process, with its lists and items.
// Requests run as a user who may edit items but not manage lists; a site opened by ID inside
// RunWithElevatedPrivileges runs as the system account and may.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace Microsoft.SharePoint
{
    public enum SPFieldType
    {
        Text
    }

    public enum SPListTemplateType
    {
        GenericList
    }

    /// <summary>
    /// The context of the current request: its web is the request's scheme and host, then the
    /// path of the raw URL before "/_layouts/".
    /// </summary>
    public class SPContext
    {
        private static readonly Dictionary<string, SPSite> sites = new Dictionary<string, SPSite>();

        private SPSite site;

        public static SPContext Current
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                    return null;

                string path = context.Request.RawUrl;
                int layouts = path.IndexOf("/_layouts/", StringComparison.OrdinalIgnoreCase);
                string url = context.Request.Url.GetLeftPart(UriPartial.Authority) + (layouts < 0 ? "" : path.Substring(0, layouts));

                SPContext current = new SPContext();
                lock (sites)
                {
                    if (!sites.TryGetValue(url, out current.site))
                    {
                        current.site = new SPSite(url);
                        sites.Add(url, current.site);
                    }
                }
                return current;
            }
        }

        internal static SPSite Find(Guid id)
        {
            lock (sites)
            {
                return sites.Values.First(s => s.ID == id);
            }
        }

        public SPSite Site
        {
            get { return site; }
        }

        public SPWeb Web
        {
            get { return site.RootWeb; }
        }
    }

    public class SPSite
    {
        private readonly Guid id;
        private readonly SPWeb rootWeb;

        internal SPSite(string url)
        {
            id = Guid.NewGuid();
            rootWeb = new SPWeb(url, new SPListCollection(new List<SPList>(), false));
        }

        /// <summary>
        /// Opens the site collection with this ID again, on the same lists, under the thread's
        /// account: the system account inside RunWithElevatedPrivileges, else the user.
        /// </summary>
        public SPSite(Guid id)
        {
            SPWeb web = SPContext.Find(id).rootWeb;
            this.id = id;
            rootWeb = new SPWeb(web.Url, new SPListCollection(web.Lists.lists, SPSecurity.elevated));
        }

        public Guid ID
        {
            get { return id; }
        }

        public SPWeb RootWeb
        {
            get { return rootWeb; }
        }

        /// <summary>
        /// The stub stores this flag and never reads it; in SharePoint it must be true for updates
        /// made during a GET request, which are refused otherwise.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }
    }

    public class SPWeb
    {
        private readonly string url;
        private readonly SPListCollection lists;

        internal SPWeb(string url, SPListCollection lists)
        {
            this.url = url;
            this.lists = lists;
        }

        public string Url
        {
            get { return url; }
        }

        public SPListCollection Lists
        {
            get { return lists; }
        }

        public bool AllowUnsafeUpdates { get; set; }
    }

    public class SPListCollection
    {
        internal readonly List<SPList> lists;
        private readonly bool manageLists;

        internal SPListCollection(List<SPList> lists, bool manageLists)
        {
            this.lists = lists;
            this.manageLists = manageLists;
        }

        public SPList this[string title]
        {
            get { return Find(l => l.Title == title, "List '" + title + "' does not exist at this web."); }
        }

        public SPList this[Guid id]
        {
            get { return Find(l => l.ID == id, "No list with ID " + id + " exists at this web."); }
        }

        private SPList Find(Predicate<SPList> match, string missing)
        {
            lock (lists)
            {
                SPList list = lists.Find(match);
                if (list == null)
                    throw new ArgumentException(missing);
                return list;
            }
        }

        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            if (!manageLists)
                throw new UnauthorizedAccessException("Access denied.");
            SPList list = new SPList(title);
            lock (lists)
            {
                lists.Add(list);
            }
            return list.ID;
        }
    }

    public class SPList
    {
        internal readonly Guid ID = Guid.NewGuid();
        internal readonly string Title;
        private readonly SPListItemCollection items;
        private readonly SPFieldCollection fields = new SPFieldCollection();
        private readonly SPView defaultView = new SPView();

        internal SPList(string title)
        {
            Title = title;
            items = new SPListItemCollection(this);
            fields.Add("Title", SPFieldType.Text, true);
        }

        public SPListItemCollection Items
        {
            get { return items; }
        }

        public SPFieldCollection Fields
        {
            get { return fields; }
        }

        public SPView DefaultView
        {
            get { return defaultView; }
        }

        public bool OnQuickLaunch { get; set; }

        /// <summary>
        /// Empty in this stub, since changes already live in memory; in SharePoint this writes the
        /// list's changed properties to the database.
        /// </summary>
        public void Update()
        {
        }
    }

    public class SPListItemCollection : IEnumerable
    {
        private readonly SPList list;
        internal readonly List<SPListItem> saved = new List<SPListItem>();

        internal SPListItemCollection(SPList list)
        {
            this.list = list;
        }

        public SPListItem Add()
        {
            return new SPListItem(list);
        }

        public IEnumerator GetEnumerator()
        {
            lock (saved)
            {
                return saved.ToArray().GetEnumerator();
            }
        }
    }

    public class SPListItem
    {
        private readonly SPList list;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal SPListItem(SPList list)
        {
            this.list = list;
        }

        public object this[string fieldName]
        {
            get
            {
                object value;
                values.TryGetValue(list.Fields.Check(fieldName), out value);
                return value;
            }
            set { values[list.Fields.Check(fieldName)] = value; }
        }

        public string Title
        {
            get { return (string)this["Title"]; }
        }

        /// <summary>
        /// A new item joins its list's saved items on its first update.
        /// </summary>
        public void Update()
        {
            List<SPListItem> saved = list.Items.saved;
            lock (saved)
            {
                if (!saved.Contains(this))
                    saved.Add(this);
            }
        }
    }

    public class SPFieldCollection
    {
        private readonly List<string> names = new List<string>();

        /// <summary>
        /// The type and the required flag are ignored here and the display name is returned;
        /// SharePoint creates a field of that type and returns its internal name.
        /// </summary>
        public string Add(string strDisplayName, SPFieldType type, bool bRequired)
        {
            names.Add(strDisplayName);
            return strDisplayName;
        }

        internal string Check(string name)
        {
            if (!names.Contains(name))
                throw new ArgumentException("Column '" + name + "' does not exist.");
            return name;
        }
    }

    public class SPView
    {
        private readonly SPViewFieldCollection viewFields = new SPViewFieldCollection();

        public SPViewFieldCollection ViewFields
        {
            get { return viewFields; }
        }

        /// <summary>
        /// Empty in this stub; SharePoint saves the view's changed fields here.
        /// </summary>
        public void Update()
        {
        }
    }

    public class SPViewFieldCollection
    {
        private readonly List<string> names = new List<string>();

        public void Add(string strField)
        {
            names.Add(strField);
        }
    }

    public static class SPSecurity
    {
        [ThreadStatic]
        internal static bool elevated;

        public delegate void CodeToRunElevated();

        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            bool outer = elevated;
            elevated = true;
            try
            {
                secureCode();
            }
            finally
            {
                elevated = outer;
            }
        }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>
    /// SharePoint's enum also has Invalid as its first member, so these members do not keep its
    /// numeric values.
    /// </summary>
    public enum SPControlMode
    {
        Display,
        Edit,
        New
    }

    /// <summary>
    /// Empty here; SharePoint's class gives the page members such as Site and Web.
    /// </summary>
    public class LayoutsPageBase : Page
    {
    }
}

namespace Microsoft.SharePoint.Administration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    internal static class NamespaceMarker
    {
    }
}
