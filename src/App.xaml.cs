/*
 * Declares the WPF application class, fully qualifying its base because System.Windows.Forms also
 * has an Application type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace FreeMP3Merger
{
	public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Empty constructor that does nothing beyond the base class constructor.
        /// </summary>
        public App()
        {
        }
    }
}
