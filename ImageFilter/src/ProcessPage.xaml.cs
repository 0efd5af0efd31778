/*
 * Shows the chosen photo under two filter overlay images, then captures the screen, crops and
 * saves the capture, and returns to the previous page. The constructor stores the bytes, size and
 * filter, then starts RunPage without awaiting it, so the layering and the delayed capture run
 * after construction. The saved file's path is left in Application.Current.Properties under
 * "share" for the page that regains control after the pop.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ImageFilter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProcessPage : ContentPage
	{
        Stream imageStream;
        string filter;
        /// <summary>
        /// size is the page width as a whole number; gridHeight is read back from the grid's height
        /// request, so it equals size.
        /// </summary>
        int size, gridHeight;
        /// <summary>
        /// The page width becomes both the grid's height and the crop width, so one number
        /// sizes the layered images and the saved crop.
        /// </summary>
        public ProcessPage(byte[] img,string filter,double pageWidth)
		{
			InitializeComponent();
            DependencyService.Get<IStatusBar>().HideStatusBar();

            size = Convert.ToInt32(pageWidth);
            imageStream = new MemoryStream(img);
            this.filter = filter;

            RunPage();
        }

        public async Task RunPage()
        {
            gg.HeightRequest = size;
            gridHeight = Convert.ToInt32(gg.HeightRequest);
            // The lambda returns the same MemoryStream on every call.
            img1.Source = ImageSource.FromStream(() => { return imageStream; });
            // Overlay names come from the filter, so filter "3" gives "F30.png" and "F31.png".
            img2.Source = "F" + filter + "0.png";
            img3.Source = "F" + filter + "1.png";
            await Processing();
        }

        public async Task Processing()
        {
            state.Text = "Processing...";

            DateTime now = DateTime.Now;
            string day = now.Day.ToString("00");
            string month = now.Month.ToString("00");
            string hour = now.Hour.ToString("00");
            string min = now.Minute.ToString("00");
            string sec = now.Second.ToString("00");

            // Each part is two digits, so 1 Dec ("0112") and 11 Jan ("1101") give different names.
            string fileName = "Image" + day + month + hour + min + sec + ".jpg";

            // The pause lets the page show the layered images before the screen is captured.
            await Task.Delay(2000);
            state.Text = "Finalizing...";
            
            byte[] buff = DependencyService.Get<IScreenshotManager>().Capture();
            // Crops to page width by twice the grid height, so a 400-wide page gives a 400 by 800
            // crop.
            byte[] cropimg = DependencyService.Get<IMediaService>().GetCrop(buff, size, gridHeight * 2);
            string path = DependencyService.Get<IFileStore>().GetFilePath(cropimg, fileName);
            
            Application.Current.Properties["share"] = path;

            await Navigation.PopAsync();
        }


    }
}
