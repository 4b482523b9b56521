using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Common
{
    /// <summary>
    /// A fixed pick list that XAML can use directly, e.g. ItemsSource="{data:EnableStatusData Optional=True}".
    /// </summary>
    public abstract class CollectionMarkupExtension<T> : MarkupExtension
    {
        /// <summary>
        /// Puts an entry first that stands for no choice, where the list has one.
        /// </summary>
        public bool Optional { get; set; }

        public abstract IList<T> ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue();
        }
    }
}
