/*
 * A group tile that shows GroupName once SetGroupName is called. It is green when selected and
 * grey otherwise, and it turns light grey with black text on hover while unselected. A click only
 * raises NewSelected, so the caller must call SelectControl or DeselectControl to change the look
 * and the flags.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FreeMP3Merger.Controls
{
    /// <summary>
    /// Interaction logic for GroupControl.xaml
    /// </summary>
    public partial class GroupControl : UserControl
    {
        //Variable(s)
        public string GroupName="";

        /// <summary>
        /// Set true by SelectControl and false by DeselectControl.
        /// </summary>
        public bool OldSelected = false;

        /// <summary>
        /// Set by a click and cleared only by SelectControl.
        /// </summary>
        public bool NewSelected = false;

        /// <summary>
        /// Blocks the hover handlers, so a selected tile keeps its green background.
        /// </summary>
        private bool Selected = false;
                

        /// <summary>
        /// Constructor
        /// </summary>
        public GroupControl()
        {
            InitializeComponent();
        }

        #region "Uder Interface Events"

        public void Base_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NewSelected = true;
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Method to Select Control
        /// </summary>
        public void SelectControl()
        {
            BrushConverter bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFromString("#09A809");
            Base.Background = brush;
            labelGroupName.Foreground = Brushes.White;
            Selected = true;
            OldSelected = true;
            NewSelected = false;
        }

        public void DeselectControl()
        {
            BrushConverter bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFromString("#FF959595");
            Base.Background = brush;
            labelGroupName.Foreground = Brushes.White;
            Selected = false;
            // NewSelected is left as it was.
            OldSelected = false;
            
        }

        private void Base_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!Selected)
            {
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString("#EBEBEB");
                Base.Background = brush;
                labelGroupName.Foreground = Brushes.Black;
            }
        }

        private void Base_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!Selected)
            {
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString("#FF959595");
                Base.Background = brush;
                labelGroupName.Foreground = Brushes.White;
            }
        }

        public void SetGroupName()
        {
            labelGroupName.Content = GroupName;
        }
        #endregion
        
    }//Class Ends
}//Namespace Ends
