// Stand-in for the display layout of the UltraGrid control (Infragistics.Win.UltraWinGrid): the
// grid-wide settings, the bands, the group-by box, and the layout saved to XML and read back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private ViewStyleBand viewStyleBand;
        private int suspended;

        internal UltraGridLayout(Action changed)
        {
            LayoutChanged = changed;
            UIElement = new UIElement(() => Changed());
            GroupByBox = new GroupByBox(() => Changed());
        }

        /// <summary>Raised when a setting that changes what the grid shows has changed.</summary>
        internal event Action LayoutChanged;

        public BandsCollection Bands { get; } = new BandsCollection();

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public GroupByBox GroupByBox { get; }

        public Appearance Appearance { get; } = new Appearance();

        public UIElement UIElement { get; }

        /// <summary>
        /// Stored but never read in this stub, so scrolling is the same for every value; in
        /// UltraGrid, Immediate scrolls the rows while the scroll thumb is dragged.
        /// </summary>
        public ScrollStyle ScrollStyle { get; set; }

        public ViewStyleBand ViewStyleBand
        {
            get { return viewStyleBand; }
            set { viewStyleBand = value; Changed(); }
        }

        internal void Changed()
        {
            if (suspended == 0)
                LayoutChanged?.Invoke();
        }

        /// <summary>Writes the settings, and each band's column order, hidden and sorted columns.</summary>
        public void SaveAsXml(Stream stream, PropertyCategories categories)
        {
            // The categories argument is ignored in this stub and every setting is written;
            // UltraGrid saves only the property categories asked for.
            new XElement("UltraGridLayout", Attributes(this),
                new XElement("Override", Attributes(Override)),
                new XElement("GroupByBox", Attributes(GroupByBox)),
                Bands.Select(b => new XElement("Band", new XAttribute("Key", b.Key),
                    new XElement("Override", Attributes(b.Override)),
                    b.Columns.Select(c => new XElement("Column", new XAttribute("Key", c.Key),
                        new XAttribute("VisiblePosition", c.Header.VisiblePosition),
                        new XAttribute("Hidden", c.Hidden), new XAttribute("Width", c.Width),
                        new XAttribute("SortIndex", b.SortedColumns.IndexOf(c)),
                        new XAttribute("Descending", c.Descending),
                        new XAttribute("GroupBy", c.IsGroupByColumn))))))
                .Save(stream);
        }

        /// <summary>Applies a layout that SaveAsXml wrote to the bands and columns of the same keys.</summary>
        public void LoadFromXml(Stream stream)
        {
            XElement root = XElement.Load(stream);
            if (root.Name != "UltraGridLayout")
                throw new InvalidDataException("O documento não é um layout de grade: " + root.Name);
            suspended++;
            try
            {
                Apply(this, root);
                Apply(Override, root.Element("Override"));
                Apply(GroupByBox, root.Element("GroupByBox"));
                foreach (XElement bandElement in root.Elements("Band"))
                {
                    UltraGridBand band = Bands.FirstOrDefault(b => b.Key == (string)bandElement.Attribute("Key"));
                    if (band == null)
                        continue;
                    Apply(band.Override, bandElement.Element("Override"));
                    var columns = bandElement.Elements("Column")
                        .Select(e => new { e, Column = band.Columns[(string)e.Attribute("Key")] })
                        .Where(x => x.Column != null).ToList();
                    foreach (var x in columns.OrderBy(x => (int)x.e.Attribute("VisiblePosition")))
                    {
                        x.Column.Header.VisiblePosition = (int)x.e.Attribute("VisiblePosition");
                        x.Column.Hidden = (bool)x.e.Attribute("Hidden");
                        x.Column.Width = (int)x.e.Attribute("Width");
                        x.Column.Descending = (bool)x.e.Attribute("Descending");
                        x.Column.IsGroupByColumn = (bool)x.e.Attribute("GroupBy");
                    }
                    band.SortedColumns.Clear();
                    band.SortedColumns.AddRange(columns.Where(x => (int)x.e.Attribute("SortIndex") >= 0)
                        .OrderBy(x => (int)x.e.Attribute("SortIndex")).Select(x => x.Column));
                }
            }
            finally
            {
                suspended--;
            }
            Changed();
        }

        /// <summary>The object's settable enum and text settings, and its appearances' colours.</summary>
        private static IEnumerable<XAttribute> Attributes(object settings)
        {
            foreach (var property in settings.GetType().GetProperties())
            {
                object value = property.GetValue(settings);
                if (value is Appearance appearance)
                {
                    if (!appearance.BackColor.IsEmpty)
                        yield return new XAttribute(property.Name + ".BackColor", ColorTranslator.ToHtml(appearance.BackColor));
                    yield return new XAttribute(property.Name + ".BackColorAlpha", appearance.BackColorAlpha);
                }
                else if (property.CanWrite && (value is string || value is Enum))
                    yield return new XAttribute(property.Name, value);
            }
        }

        private static void Apply(object settings, XElement element)
        {
            foreach (XAttribute attribute in element?.Attributes() ?? Enumerable.Empty<XAttribute>())
            {
                string[] name = attribute.Name.LocalName.Split('.');
                object target = settings;
                var property = settings.GetType().GetProperty(name[0]);
                if (name.Length == 2)
                {
                    target = property.GetValue(settings);
                    property = typeof(Appearance).GetProperty(name[1]);
                }
                Type type = property.PropertyType;
                property.SetValue(target, type == typeof(Color) ? ColorTranslator.FromHtml(attribute.Value)
                    : type.IsEnum ? Enum.Parse(type, attribute.Value) : (object)attribute.Value);
            }
        }
    }

    /// <summary>Settings of the grid, or of one band.</summary>
    public class UltraGridOverride
    {
        /// <summary>
        /// Setting a value here raises no layout change in this stub, so the grid shows it only on
        /// its next refresh; UltraGrid applies override changes as they are made.
        /// </summary>
        public AllowColSizing AllowColSizing { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public RowFilterMode RowFilterMode { get; set; }
        public RowFilterAction RowFilterAction { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public FilterEvaluationTrigger FilterEvaluationTrigger { get; set; }
        /// <summary>
        /// Never read in this stub, so the filter row shows no operator choice; UltraGrid with
        /// WithOperand shows an operator drop-down beside each filter cell's operand.
        /// </summary>
        public FilterOperatorLocation FilterOperatorLocation { get; set; }
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public string FilterRowPrompt { get; set; }
        public Appearance FilterRowAppearance { get; } = new Appearance();
        public Appearance FilterRowPromptAppearance { get; } = new Appearance();
        public SpecialRowSeparator SpecialRowSeparator { get; set; }
        public Appearance SpecialRowSeparatorAppearance { get; } = new Appearance();
    }

    /// <summary>The box above the rows, shown in the OutlookGroupBy view, that columns are dropped on to group by them.</summary>
    public class GroupByBox
    {
        private readonly Action changed;
        private GroupByBoxStyle style;
        private string prompt;

        internal GroupByBox(Action changed)
        {
            this.changed = changed;
        }

        public GroupByBoxStyle Style
        {
            get { return style; }
            set { style = value; changed(); }
        }

        /// <summary>The text shown while no column is grouped.</summary>
        public string Prompt
        {
            get { return prompt; }
            set { prompt = value; changed(); }
        }
    }
}
