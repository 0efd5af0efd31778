/*
 * Lets the user pick a photo, choose one of eight filters and hand the result to ProcessPage.
 * Handle_Tapped loads the photo, resizes it through the platform media service and shows a
 * preview. The filter handlers record the choice in filter. Handle_Tapped_3 then pushes
 * ProcessPage with the image bytes, the filter and pageWidth. When the page reappears, OnAppearing
 * uses the saving flag to switch to the share controls. Handle_Tapped_2 shares a URI read from
 * application properties, and the back button needs a second press within two seconds to leave.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ImageFilter
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Both services are looked up once in the constructor and reused by the tap handlers.
        /// </summary>
        IAdInterstitial adInterstitial;
        IMediaService mediaService;
        StaticData staticData = new StaticData();

        string filePath = "";
        /// <summary>
        /// An empty string means no filter has been chosen yet, which blocks Handle_Tapped_3. The
        /// filter handlers set it to "1" through "8".
        /// </summary>
        string filter = "";

        /// <summary>
        /// Only noImage starts true; saving and exit start false.
        /// </summary>
        bool saving, exit, noImage = true;

        /// <summary>
        /// Holds the resized photo bytes that are passed to ProcessPage.
        /// </summary>
        byte[] imgbytes;

        double pageWidth, pageHeight;


        public HomePage()
        {
            InitializeComponent();

            mediaService = DependencyService.Get<IMediaService>();
            adInterstitial = DependencyService.Get<IAdInterstitial>();
        }


        /// <summary>
        /// Makes the preview grid square to the page width, capped at 600; e.g. width 400 gives
        /// height 400, width 800 gives 600. pageWidth is later passed to ProcessPage.
        /// </summary>
        public void SizePreviewGrid()
        {
            pageWidth = Width;
            pageHeight = Height;

            if (pageWidth <= 600)
            {
                gg.HeightRequest = pageWidth;
            }
            else
            {
                gg.HeightRequest = 600;
            }
        }





        /// <summary>
        /// Only reachable once a photo was picked (noImage false) and a filter tapped (filter set).
        /// Setting saving before the push makes OnAppearing, on return from ProcessPage, swap Save
        /// for Share and show "Saved!".
        /// </summary>
        async void Handle_Tapped_3(object sender, EventArgs e)
        {
            if (noImage == false && filter != "")
            {
                saving = true;
                adInterstitial.ShowAd();
                await Navigation.PushAsync(new ProcessPage(imgbytes, filter,pageWidth));
            }
            else
            {
                await DisplayAlert("Message", "Select Image First", "OKAY");
            }
        }

        async void Handle_Tapped_2(object sender, EventArgs e)
        {
            // If no "share" entry has been stored, the tap does nothing.
            if (Application.Current.Properties.ContainsKey("share"))
            {
                string uri = Application.Current.Properties["share"].ToString();

                await DependencyService.Get<IShare>().Show(staticData.ShareTitle,staticData.ShareMessage,uri);
            }
       }

        /// <summary>
        /// Any failure, including a cancelled pick that leaves photo null, lands in the catch and
        /// restores the add button.
        /// </summary>
        async void Handle_Tapped(object sender, EventArgs e)
        {
            // The spinner shows and the add button hides before the picker opens. Both the success
            // and catch paths turn the spinner off again.
            busy.IsVisible = true; busy.IsRunning = true;
            add_img.IsVisible = false;

            // Sizing runs on each pick, so pageWidth reflects the page width at the most recent
            // pick.
            SizePreviewGrid();

            try
            {
                MediaFile photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.MaxWidthHeight
                });

                filePath = photo.Path;

                // The photo stream is copied into memory so the MediaFile can be disposed right
                // after.
                var memoryStream = new MemoryStream();

                photo.GetStream().CopyTo(memoryStream);

                photo.Dispose();

                imgbytes = memoryStream.ToArray();

                // From here on, imgbytes holds only the output of GetResizeImg with 1000 by 1000
                // bounds, for both the preview and ProcessPage.
                imgbytes = mediaService.GetResizeImg(imgbytes,1000,1000);

                // The preview gets its own stream over the resized bytes. The lambda hands back
                // this same instance whenever it is invoked.
                MemoryStream memo = new MemoryStream(imgbytes);

                busy.IsVisible = false; busy.IsRunning = false;
                gg.IsVisible = true;
                g2.IsVisible = true;

                sel_img.Source = ImageSource.FromStream(() => { return memo; });
                // noImage is cleared only after the preview is set. If the pick fails, the earlier
                // value stays.
                noImage = false;
            }
            catch
            {
                await DisplayAlert("Message", "Not Selected", "Okay");

                add_img.IsVisible = true;
                busy.IsVisible = false;
                busy.IsRunning = false;
            }
        }


        /// <summary>
        /// Each filter handler follows the same pattern. For filter n it shows f1 and f2 with
        /// sources "Fn0" and "Fn1", stores n as a string in filter, and reveals g3.
        /// </summary>
        void Handle_Tapped_1(object sender, EventArgs e)
        {
           f1.Source = "F10";
           f2.Source = "F11";
           f1.IsVisible = true; f2.IsVisible = true; 
           filter = "1";
           g3.IsVisible = true;
        }

        void Filter2(object sender, EventArgs e)
        {
                 
           f1.Source = "F20";
           f2.Source = "F21";
           f1.IsVisible = true; f2.IsVisible = true; 
           filter = "2";
           g3.IsVisible = true;
        }

        void Filter3(object sender, EventArgs e)
        {
                 
           f1.Source = "F30";
           f2.Source = "F31";
           f1.IsVisible = true; f2.IsVisible = true; 
           filter = "3";
           g3.IsVisible = true;
        }

        void Filter4(object sender, EventArgs e)
        {
                   
           f1.Source = "F40";
           f2.Source = "F41";
           f1.IsVisible = true; f2.IsVisible = true; 
           filter = "4";
           g3.IsVisible = true;
        }

        void Filter5(object sender, EventArgs e)
        {
                 
           f1.Source = "F50";
           f2.Source = "F51";
           f1.IsVisible = true; f2.IsVisible = true; 
           filter = "5";
           g3.IsVisible = true;
        }
        void Filter6(object sender, EventArgs e)
        {
                 
           f1.Source = "F60";
           f2.Source = "F61";
           f1.IsVisible = true; f2.IsVisible = true; 
          filter = "6";
           g3.IsVisible = true;
        }

        void Filter7(object sender, EventArgs e)
        {
                       
           f1.Source = "F70";
           f2.Source = "F71";
           f1.IsVisible = true; f2.IsVisible = true;
           filter = "7";
           g3.IsVisible = true;
        }

        void Filter8(object sender, EventArgs e)
        {                      
           f1.Source = "F80";
           f2.Source = "F81";
           f1.IsVisible = true; f2.IsVisible = true;
           filter = "8";
           g3.IsVisible = true;
        }


     /// <summary>
     /// Runs on every appearance, including the first; saving is cleared after use, so the saved
     /// state shows only on the first return from ProcessPage.
     /// </summary>
     protected override void OnAppearing()
        {
            base.OnAppearing();
            if (saving)
            {               
                // The save control group g3 is swapped for g4 and g5, which hold the share control
                // that Handle_Tapped_2 handles.
                g3.IsVisible = false;
                g4.IsVisible = true; g5.IsVisible = true;
                DependencyService.Get<IMessage>().ShortAlert("Saved!");
            }
            saving = false;
        }


        /// <summary>
        /// Resets the view to the add button, but imgbytes, filter and noImage keep their values.
        /// </summary>
        void Handle_Tapped_4(object sender, EventArgs e)
        {
            add_img.IsVisible = true;
            gg.IsVisible = false;

            g2.IsVisible = false;
            g3.IsVisible = false;
            g4.IsVisible = false; g5.IsVisible = false;

            // Clearing the sources empties the preview images as well as hiding their containers.
            sel_img.Source = "";
            f1.Source = "";
            f2.Source = "";
        }




        /// <summary>
        /// Opens a two-second window during which exit is true. A call made while the window is
        /// open does nothing and does not extend it.
        /// </summary>
        public async Task ExitFunc()
        {
            if (exit == false)
            {
                exit = true;
                await Task.Delay(2000);
                exit = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            // A second press while the window is open returns false, which lets the default back
            // handling run.
            if (exit == true)
            {
                return false;
            }

            DependencyService.Get<IMessage>().ShortAlert("Press once again to exit!");

            // This starts the window without waiting for it, so the method returns true at once
            // and the press is consumed. For example, presses at 0 s and 1.5 s exit the app. A
            // press at 2.5 s instead shows the toast again.
            ExitFunc();

            return true;
        }
    }
}
