using System.Windows;
using System.Windows.Controls;

namespace welnoRix
{
    /// <summary>
    /// A menu item of an exclusive choice: a click checks it and never unchecks it, and checking
    /// it (by click or from code) unchecks the other RadioMenuItems of its menu, so Checked is
    /// raised only when an item is switched on.
    /// </summary>
    public class RadioMenuItem : MenuItem
    {
        protected override void OnClick()
        {
            IsChecked = true;
            base.OnClick();
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            foreach (object item in ((ItemsControl)Parent).Items)
            {
                if (item is RadioMenuItem && item != this)
                {
                    ((RadioMenuItem)item).IsChecked = false;
                }
            }
            base.OnChecked(e);
        }
    }
}
