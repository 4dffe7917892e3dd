using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DisplayCtrl
{
    /// <summary>
    /// The unit's information screen: rows L1 to L5 and the status line L6. Row1 to Row5 are the
    /// text of L1 to L5 themselves, so appending to a row appends to what a caption put there.
    /// </summary>
    public partial class Display : UserControl
    {
        public Display()
        {
            InitializeComponent();
        }

        public string Row1
        {
            get { return L1.Text; }
            set { L1.Text = value; }
        }

        public string Row2
        {
            get { return L2.Text; }
            set { L2.Text = value; }
        }

        public string Row3
        {
            get { return L3.Text; }
            set { L3.Text = value; }
        }

        public string Row4
        {
            get { return L4.Text; }
            set { L4.Text = value; }
        }

        public string Row5
        {
            get { return L5.Text; }
            set { L5.Text = value; }
        }

        /// <summary>
        /// The colour of the screen's text; null gives back the default look (white).
        /// </summary>
        public Brush DisplayBrush
        {
            get { return Rows.ReadLocalValue(TextElement.ForegroundProperty) as Brush; }
            set
            {
                if (value == null)
                {
                    Rows.ClearValue(TextElement.ForegroundProperty);
                }
                else
                {
                    Rows.SetValue(TextElement.ForegroundProperty, value);
                }
            }
        }
    }
}
