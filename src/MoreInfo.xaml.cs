/*
 * Shows the details and offers for one booth. The constructor stores the booth number and starts
 * GetMoreDeatils. That method posts the customer ID, password and booth number, binds the returned
 * rows to listviewbooths and keeps the first row's sequenceID in seqid. A non-empty seqid starts
 * GetOffers, which posts it and binds the offer rows to lvOffers. Tapping an offer opens
 * OfferDescription for it.
 */
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MoreInfo : ContentPage
	{
		string BoothNum = "";
		/// <summary>
		/// These fields copy Globalvalues once, when the page is created, so later changes there do
		/// not reach this page.
		/// </summary>
		string txtcustomerid = Globalvalues.Customerid;
		string txtpassword = Globalvalues.Customerpassword;
		string txturl = Globalvalues.url;
		/// <summary>
		/// Written only by GetMoreDeatils and read by GetOffers, so GetOffers relies on it already
		/// being set.
		/// </summary>
		string seqid = "";
		public MoreInfo(string boothnumber)
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			if (Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, true);
				NavigationPage.SetHasBackButton(this, true);
			}
			BoothNum = boothnumber;
			// Not awaited. The constructor returns while the request runs, and the
			// ActivityIndicator stays visible until the request ends.
			GetMoreDeatils();
		}
		public async void GetMoreDeatils()
		{
			try
			{
				// With no connection nothing is sent and no message is shown.
				if (NetworkCheck.IsInternet())
				{
					HttpClient client = new HttpClient();
					var formcontent = new FormUrlEncodedContent(new[] 
					{
					new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
					new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
					new KeyValuePair<string, string>("VenBoothNo", BoothNum),
				});
					string uri = txturl + "GetMoreDetails";
					HttpResponseMessage response = await client.PostAsync(uri, formcontent);

					if (response.IsSuccessStatusCode)
					{
						string result = await response.Content.ReadAsStringAsync();
						var objboothlist = new BoothDetailsList();
						// An empty body or the literal "Invalid Entry" skips deserialization, so
						// the freshly created BoothDetailsList is checked instead.
						if ((result != "") && (result != "Invalid Entry"))
						{
							objboothlist = Newtonsoft.Json.JsonConvert.DeserializeObject<BoothDetailsList>(result);
						}
						if (objboothlist.Table.Count != 0)
						{
							// Offers are fetched for the first row's sequence ID only, even when
							// several booth rows come back.
							seqid = objboothlist.Table[0].sequenceID;
							listviewbooths.ItemsSource = objboothlist.Table;
							listviewbooths.SeparatorColor =Color.FromHex("#770754");
						}
						else
						{
							lblmessage.IsVisible = true;
						}
						if (seqid != "" && seqid!=null)
						{
							// Not awaited, so the finally block below can hide the loader while
							// the offers are still loading.
							GetOffers();
						}
					}
					else
					{
						await DisplayAlert("JSONParsing", "No network is available.", "Ok");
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
		
		public async void GetOffers()
		{
			try
			{
				if (NetworkCheck.IsInternet())
				{
					HttpClient client = new HttpClient();
					var formcontent = new FormUrlEncodedContent(new[]
					{
					new KeyValuePair<string, string>("StrCustomerID", txtcustomerid),
					new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
					new KeyValuePair<string, string>("SequenceId", seqid),
				});
					string uri = txturl + "GetOfferdescription";
					HttpResponseMessage response = await client.PostAsync(uri, formcontent);

					if (response.IsSuccessStatusCode)
					{
						string result = await response.Content.ReadAsStringAsync();
						var objofferlist = new clsofferDescDetails();
						if ((result != "") && (result != "Invalid Entry"))
						{
							objofferlist = Newtonsoft.Json.JsonConvert.DeserializeObject<clsofferDescDetails>(result);
							lvOffers.ItemsSource = objofferlist.Table;
							lvOffers.SeparatorColor = Color.Transparent;
						}
					}
					else
					{
						await DisplayAlert("JSONParsing", "No network is available.", "Ok");
					}
					// Reached only when online and no exception was thrown; every other path
					// leaves the loader's visibility unchanged here.
					ProgressLoader.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Alert", "No network is available", "OK");
			}
		}
		void listviewbooths_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Clearing the selection after a tap lets the same row be tapped again.
			if (e.Item == null)
				return;

			((ListView)sender).SelectedItem = null;
		}
		void lvOffers_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// With "as", an item of any other type becomes null, and that null is passed to
			// OfferDescription.
			var selectedoffer = e.Item as ClsOfferDescrption;
			// PushAsync is not awaited, so the selection is cleared while the navigation is still
			// in progress.
			Navigation.PushAsync(new OfferDescription(selectedoffer));
			((ListView)sender).SelectedItem = null;
		}
	}
}
