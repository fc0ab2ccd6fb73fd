/*
 * Shows the detail rows of one custom menu item and lets the user open up to ten linked images.
 * The constructor copies the selected item's sequence id and ten image strings into fields, then
 * starts GetDetails without awaiting it. GetDetails posts the customer credentials and the
 * sequence id to the server, deserializes the JSON reply and binds its Table rows to
 * lvitemDetails, then hides ProgressLoader. Each image tap handler later reads one of the copied
 * image fields and opens it as a URI.
 */
using Newtonsoft.Json;
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDetailPage2 : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and posted as customitemseqid by GetDetails.
        /// </summary>
        private string itemseqid = "";
        /// <summary>
        /// The ten image fields hold values copied from the selected item; each is read only by its
        /// matching tapimgN_Tapped handler.
        /// </summary>
        private string imageOne = "";
        private string imageTwo = "";
        private string imageThree = "";
        private string imageFour = "";
        private string imageFive = "";
        private string imageSix = "";
        private string imageSeven = "";
        private string imageEight = "";
        private string imageNine = "";
        private string imageTen = "";

        /// <summary>
        /// These initializers run when the page is created, so later changes to Globalvalues do not
        /// reach this page.
        /// </summary>
        string txtcustomerid = Globalvalues.Customerid;
        string txtpassword = Globalvalues.Customerpassword; 
        string txturl = Globalvalues.url;
        /// <summary>
        /// Holds the rows bound to lvitemDetails; GetDetails replaces it only when the reply is
        /// usable.
        /// </summary>
        clscustommenu2list objitemlist = new clscustommenu2list();

        public CustomDetailPage2(ClsCustomMenu2 selecteditem)
        {
            // Must run before GetDetails, which touches lvitemDetails and ProgressLoader from the
            // XAML.
            InitializeComponent();
            //Page Title
                Title = Globalvalues.titleofcustomMenu2;

            // The navigation bar and back button are turned on explicitly only on iOS; other
            // platforms keep their defaults.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);   
            }
           
            
            // itemseqid has to be set before GetDetails runs, because it is sent in the request
            // body.
            itemseqid = selecteditem.customSeqId;
            imageOne = selecteditem.Image1;
            imageTwo = selecteditem.Image2;
            imageThree = selecteditem.Image3;
            imageFour = selecteditem.Image4;
            imageFive = selecteditem.Image5;
            imageSix = selecteditem.Image6;
            imageSeven = selecteditem.Image7;
            imageEight = selecteditem.Image8;
            imageNine = selecteditem.Image9;
            imageTen = selecteditem.Image10;
            // GetDetails is async void, so the constructor returns at its first await and the rows
            // appear later.
            GetDetails();
        }

        /// <summary>
        /// Errors cannot reach the caller of an async void method, so each failure is handled
        /// inside it with an alert.
        /// </summary>
        public async void GetDetails()
        {
            try
            {
                // When there is no connection, nothing is posted.
                if (NetworkCheck.IsInternet())
                {
                    var httpClient = new HttpClient();
                    // Sent as a form-encoded body with three fields: customer id, customer
                    // password and item sequence id.
                    var content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("StrCustomerID", txtcustomerid), new KeyValuePair<string, string>("StrCustomerPwd", txtpassword), new KeyValuePair<string, string>("customitemseqid", itemseqid) });
                    
                    // The endpoint name is appended directly, so txturl must already end with the
                    // path separator; a base ending in "/api/" gives "/api/GetcustomMenuDetails2".
                    var uri = txturl + "GetcustomMenuDetails2";
                    var response = await httpClient.PostAsync(uri, content);
                    if (response.IsSuccessStatusCode)
                    {  
                    var JSONResult = await response.Content.ReadAsStringAsync();
                    // An empty body or the literal "Invalid Entry" skips deserialization, so
                    // objitemlist keeps its previous value.
                    if (JSONResult != "" && JSONResult != "Invalid Entry")
                    {
                        // Malformed JSON makes this call throw, and the catch below shows its
                        // alert.
                        objitemlist = Newtonsoft.Json.JsonConvert.DeserializeObject<clscustommenu2list>(JSONResult);//deserialization done
                    }
                    // This check reads whatever list objitemlist currently holds, including the
                    // empty one created with the page. The list is bound only when it has at least
                    // one row.
                    if (objitemlist.Table.Count != 0)
                    {

                        // The Table rows become the list's items, and the separator colour is set
                        // only when rows are bound.
                        lvitemDetails.ItemsSource = objitemlist.Table;

                        lvitemDetails.SeparatorColor = Color.FromHex("#770754");
                    }
                    }
                    else
                    {
                        // Reached on a non-success status code; nothing is bound and objitemlist
                        // is left unchanged.
                        await this.DisplayAlert("JSONParsing", "No network is available.", "Ok");
                    }
                }
                
            }
            catch (Exception MyEx)
            {
                // Any exception from posting, reading, deserializing or binding ends here with
                // this alert.
                await this.DisplayAlert("Alert", "No network is available", "OK");
            }
            finally
            {
                // The loader is hidden on every path, whether or not rows were bound.
                ProgressLoader.IsVisible = false;
            }

        }



        /// <summary>
        /// Clearing SelectedItem removes the highlight so the same row can be tapped again; a null
        /// item returns early.
        /// </summary>
        private void lvitemDetails_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            
            if (e.Item == null)
                return;
            ((ListView)sender).SelectedItem = null;
        }



        private void tapimg1_Tapped(object sender, EventArgs e)
        {
            // Empty, null and the placeholder name "imgNoImage.png" are skipped; any other value
            // must be an absolute URI string, or new Uri throws here.
            if (imageOne != "" && imageOne != null && imageOne != "imgNoImage.png")
            {
                // Device.OpenUri hands the URI to the platform, which opens it outside the app.
                Device.OpenUri(new Uri(imageOne));
            }
        }

        /// <summary>
        /// Same check as tapimg1_Tapped, applied to imageTwo; handlers 3 to 10 repeat it for their
        /// own fields.
        /// </summary>
        private void tapimg2_Tapped(object sender, EventArgs e)
        {
            if (imageTwo != "" && imageTwo != null && imageTwo != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageTwo));
            }
        }

        private void tapimg3_Tapped(object sender, EventArgs e)
        {
            if (imageThree != "" && imageThree != null && imageThree != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageThree));
            }
        }

        private void tapimg4_Tapped(object sender, EventArgs e)
        {
            if (imageFour != "" && imageFour != null && imageFour != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageFour));
            }
        }

        private void tapimg5_Tapped(object sender, EventArgs e)
        {
            if (imageFive != "" && imageFive != null && imageFive != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageFive));
            }
        }

        private void tapimg6_Tapped(object sender, EventArgs e)
        {
            if (imageSix != "" && imageSix != null && imageSix != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageSix));
            }
        }

        private void tapimg7_Tapped(object sender, EventArgs e)
        {
            if (imageSeven != "" && imageSeven != null && imageSeven != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageSeven));
            }
        }

        private void tapimg8_Tapped(object sender, EventArgs e)
        {
            if (imageEight != "" && imageEight != null && imageEight != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageEight));
            }
        }

        private void tapimg9_Tapped(object sender, EventArgs e)
        {
            if (imageNine != "" && imageNine != null && imageNine != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageNine));
            }
        }

        /// <summary>
        /// Last of the ten handlers; a tap on an image whose field holds the placeholder does
        /// nothing.
        /// </summary>
        private void tapimg10_Tapped(object sender, EventArgs e)
        {
            if (imageTen != "" && imageTen != null && imageTen != "imgNoImage.png")
            {
                Device.OpenUri(new Uri(imageTen));
            }
        }
    }
}
