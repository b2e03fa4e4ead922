/*
 * Stand-in for the ConfigMgr SMS Provider's managed API (Microsoft.ConfigurationManagement.ManagementProvider),
 * which talks to a site server that no machine here has. The stand-in site keeps its SMS_Package
 * instances in SMS_Package.xml in the working directory: a root element holding one element per
 * instance, named after its class, with one child element per property. Only the two WQL forms
 * that the program sends are evaluated; any other query throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    /// <summary>
    /// A query result: enumerating it gives its rows, a row's indexer gives one property, whose
    /// StringValue reads and writes the value, and Put saves the row on the site.
    /// </summary>
    public interface IResultObject : IEnumerable
    {
        IResultObject this[string propertyName] { get; }
        string StringValue { get; set; }
        void Put();
    }
}

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    public class WqlConnectionManager
    {
        public WqlConnectionManager(string siteFile)
        {
            QueryProcessor = new WqlQueryProcessor(siteFile);
        }

        public WqlQueryProcessor QueryProcessor { get; private set; }
    }

    public class WqlQueryProcessor
    {
        private static readonly Regex Query = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s+WHERE\s+(\w+)\s+(LIKE|=)\s+'((?:[^'\\]|\\.)*)'\s*$",
            RegexOptions.IgnoreCase);

        private readonly string siteFile;

        public WqlQueryProcessor(string siteFile)
        {
            this.siteFile = siteFile;
        }

        public IResultObject ExecuteQuery(string wql)
        {
            Match m = Query.Match(wql);
            if (!m.Success)
            {
                throw new NotSupportedException("The stand-in site does not evaluate this query: " + wql);
            }
            string className = m.Groups[1].Value;
            string property = m.Groups[2].Value;
            string value = Regex.Replace(m.Groups[4].Value, @"\\(.)", "$1");
            Func<string, bool> matches;
            if (m.Groups[3].Value == "=")
            {
                matches = s => string.Equals(s, value, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                Regex like = new Regex("^" + Regex.Escape(value).Replace("%", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                matches = s => s != null && like.IsMatch(s);
            }

            XDocument site = XDocument.Load(siteFile);
            List<XElement> rows = site.Root.Elements()
                .Where(e => string.Equals(e.Name.LocalName, className, StringComparison.OrdinalIgnoreCase))
                .Where(e => matches((string)WqlResultObject.Property(e, property)))
                .ToList();
            return new WqlResultObject(site, siteFile, rows, null);
        }
    }

    /// <summary>
    /// One class for the three levels of a result: a set of rows (element is null), a row, and one
    /// property of a row.
    /// </summary>
    internal class WqlResultObject : IResultObject
    {
        private readonly XDocument site;
        private readonly string siteFile;
        private readonly List<XElement> rows;
        private readonly XElement element;

        public WqlResultObject(XDocument site, string siteFile, List<XElement> rows, XElement element)
        {
            this.site = site;
            this.siteFile = siteFile;
            this.rows = rows;
            this.element = element;
        }

        internal static XElement Property(XElement row, string name)
        {
            return row.Elements().FirstOrDefault(p => string.Equals(p.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
        }

        public IResultObject this[string propertyName]
        {
            get { return new WqlResultObject(site, siteFile, null, Property(element, propertyName)); }
        }

        public string StringValue
        {
            get { return element.Value; }
            set { element.Value = value; }
        }

        public void Put()
        {
            site.Save(siteFile);
        }

        public IEnumerator GetEnumerator()
        {
            return rows.Select(r => new WqlResultObject(site, siteFile, null, r)).GetEnumerator();
        }
    }
}
