/*
 * Shows the details of one offer. The constructor stores the offer's sequence id and starts a
 * fetch that posts the customer id, password and that id as form data to the service's
 * GetoffersDetails endpoint. The JSON reply fills the list view, or an empty table reveals the
 * message label. The progress loader is hidden once the fetch ends, and tapping a row only clears
 * the selection.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OfferDetailsPage : ContentPage
	{
		/// <summary>
		/// Empty until the constructor copies the selected offer's sequence id into it.
		/// </summary>
		string OfferSeqID = "";
		/// <summary>
		/// These three values are read from the globals once, when the page is constructed.
		/// </summary>
		string txtcustomerid = Model.Globalvalues.Customerid;
		string txtpassword = Model.Globalvalues.Customerpassword;
		string txturl = Model.Globalvalues.url;
		/// <summary>
		/// Starts as a fresh object and is kept when the reply is empty or "Invalid Entry", so the
		/// count check below then runs against it.
		/// </summary>
		Model.clsofferslist objofferfulllist = new Model.clsofferslist();
		public OfferDetailsPage (Model.ClsOffers selectedoffer)
		{
			InitializeComponent();

			if (Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar (this, true);
				NavigationPage.SetHasBackButton (this, true);
			}
			OfferSeqID = selectedoffer.offersequenceid;
         // Not awaited, so the constructor returns before the reply arrives.
         GetOfferfulldetails();
		}

      public async void GetOfferfulldetails()
      {
         try
         {
            if(Model.NetworkCheck.IsInternet())
            {
               using (var client = new System.Net.Http.HttpClient())
               {

                  
                  var values = new[]
                    {
                        new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
                        new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
                        new KeyValuePair<string, string>("offerseqid", OfferSeqID)
                   };
                  var content = new System.Net.Http.FormUrlEncodedContent(values);
                  // The endpoint name is appended directly to the base address, with no separator
                  // added.
                  var url = txturl + "GetoffersDetails";
                  var response = await client.PostAsync(url, content);
                  if (response.IsSuccessStatusCode)
                  {
                     var result = await response.Content.ReadAsStringAsync();
                     if (result != "" && result != "Invalid Entry")
                     {
                        objofferfulllist = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.clsofferslist>(result);
                     }
                     if (objofferfulllist.Table.Count != 0)
                     {
                        lvoffervendeatils.ItemsSource = objofferfulllist.Table;
                        lvoffervendeatils.SeparatorColor = Color.FromHex("#770754");
                     }
                     else
                     {
                        lblmessage.IsVisible = true;
                     }
                  }
                  else
                  {
                     await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                  }
               }
            }
           
         }
         catch (Exception ex)
         {
            await DisplayAlert("Alert", "No network is available", "OK");
         }
         finally
         {
            // The loader is hidden on every path: online, offline or after an exception.
            ProgressLoader.IsVisible = false;
         }
      }

      /// <summary>
      /// Clearing SelectedItem removes the row highlight, and null items are ignored.
      /// </summary>
      private void lvoffervendeatils_ItemTapped(object sender, ItemTappedEventArgs e)
      {
         if (e.Item == null)
            return;
         ((ListView)sender).SelectedItem = null;
      }
   }

}
