// Stand-in for the grid library's server-mode data source: hands the bound query on as Data.
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Core.ServerMode
{
    /// <summary>
    /// Holds a queryable source and exposes it through <see cref="Data"/> for editors and grids.
    /// </summary>
    public class EntityServerModeDataSource : FrameworkElement
    {
        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register(
            nameof(QueryableSource), typeof(IQueryable), typeof(EntityServerModeDataSource),
            new PropertyMetadata(null, (d, e) => d.SetValue(DataPropertyKey, e.NewValue)));

        private static readonly DependencyPropertyKey DataPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Data), typeof(object), typeof(EntityServerModeDataSource), new PropertyMetadata(null));

        public static readonly DependencyProperty DataProperty = DataPropertyKey.DependencyProperty;

        public EntityServerModeDataSource()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>The query the data comes from.</summary>
        public IQueryable QueryableSource
        {
            get => (IQueryable)GetValue(QueryableSourceProperty);
            set => SetValue(QueryableSourceProperty, value);
        }

        /// <summary>The name of the key property of the queried rows.</summary>
        public string KeyExpression { get; set; }

        /// <summary>The data to bind to: the queryable source itself.</summary>
        public object Data => GetValue(DataProperty);
    }
}
