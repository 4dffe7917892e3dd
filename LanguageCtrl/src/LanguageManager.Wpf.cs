using System.Windows;
using System.Windows.Controls;

namespace LanguageCtrl
{
    public static partial class LanguageManager
    {
        /// <summary>
        /// Puts the caption on the element: a menu item's header, a text block's text, a window's
        /// title or a control's content. A null item clears it.
        /// </summary>
        public static void SetElementStyle(FrameworkElement element, LabelItem item)
        {
            string text = (item == null) ? null : item.Label;

            if (element is HeaderedItemsControl)
            {
                ((HeaderedItemsControl)element).Header = text;
            }
            else if (element is TextBlock)
            {
                ((TextBlock)element).Text = text;
            }
            else if (element is Window)
            {
                ((Window)element).Title = text;
            }
            else if (element is ContentControl)
            {
                ((ContentControl)element).Content = text;
            }
        }
    }
}
