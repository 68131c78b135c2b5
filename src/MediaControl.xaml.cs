/*
 * A row showing one mediaParams as file name, duration and size. Its checkbox drives selection:
 * the Checked and Unchecked handlers recolour the row and write Parameters.IsSelected and
 * InternalSelection. Clicking the row flips the checkbox, which raises those handlers. Callers
 * fill Parameters and then call SetMediaParameters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using FreeMP3Merger.Classes;

namespace FreeMP3Merger
{
    /// <summary>
    /// Interaction logic for mediaControl.xaml
    /// </summary>
    public partial class mediaControl : UserControl
    {
        //Variable(s)
        public mediaParams Parameters=new mediaParams();

        /// <summary>
        /// Starts false while Parameters.IsSelected starts true, and follows the checkbox only
        /// after a Checked or Unchecked event; while false, the hover handlers may recolour the
        /// row.
        /// </summary>
        private bool InternalSelection = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public mediaControl()
        {
            InitializeComponent();
        }

        #region "User Interface Events"

        private void checkBoxSelectmedia_Checked(object sender, RoutedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFromString("#09A809");
            Base.Background = brush;
            // Text turns white on the green background and black on grey when unchecked.
            SetColor(Brushes.White);
            Parameters.IsSelected = true;
            InternalSelection = true;
        }

        private void checkBoxSelectmedia_Unchecked(object sender, RoutedEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFromString("#C2C2C2");
            Base.Background = brush;
            SetColor(Brushes.Black);
            Parameters.IsSelected = false;
            InternalSelection = false;
        }

        private void Base_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!InternalSelection)
            {
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString("#EBEBEB");
                Base.Background = brush;
            }//Ends
        }//Method Ends

        public void Base_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!InternalSelection)
            {
                BrushConverter bc = new BrushConverter();
                Brush brush = (Brush)bc.ConvertFromString("#C2C2C2");
                Base.Background = brush;
            }//Ends
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void SetColor(Brush color)
        {
            labelFileName.Foreground = color;
            labelFileDuration.Foreground = color;
            labelFileSize.Foreground = color;
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Method to Set All Parameters of MediaControl
        /// </summary>
        public void SetMediaParameters()
        {
            // The hidden label keeps the full path, while the visible label gets only the name.
            labelHideMedia.Content = Parameters.FileName;

            // FileName must be a non-empty path, since FileInfo rejects an empty string.
            FileInfo fs = new FileInfo(Parameters.FileName);

            // A 60-character name shows its first 50 characters followed by " . . .".
            if (fs.Name.Length > 50)
                labelFileName.Content = fs.Name.Substring(0, 50) + " " + ". . .";
            else
                labelFileName.Content = fs.Name;
            labelFileDuration.Content = Parameters.Duration;
            labelFileSize.Content = Parameters.Size;
        }//Method Ends



        /// <summary>
        /// Method to check and uncheck(changing status of media is selected or not)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Base_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting IsChecked raises Checked or Unchecked, which also recolour the row; no event
            // fires when the checkbox already holds that value.
            if (!Parameters.IsSelected)
            {
                checkBoxSelectmedia.IsChecked = true;
                Parameters.IsSelected = true;
            }
            else if (Parameters.IsSelected)
            {
                checkBoxSelectmedia.IsChecked = false;
                Parameters.IsSelected = false;
            }
        }//Method Ends

        #endregion
        
    }//Class Ends
}//Namespace Ends
