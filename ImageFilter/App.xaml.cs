/*
 * Builds the shared app with a navigation page rooted at HomePage as its main page.
 */
using Xamarin.Forms;

namespace ImageFilter
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new HomePage());
        }
    }
}
