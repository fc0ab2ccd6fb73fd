/*
 * Shows the details of one market special. The constructor stores the chosen special's id and
 * starts an asynchronous fetch. The fetch posts the saved customer credentials and that id as form
 * data to the service, deserializes the JSON reply and binds its Table rows to the list, or shows
 * a message when there are none. Tapping a row only clears the selection.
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
	public partial class MarketSpecislsDetails : ContentPage
	{
		/// <summary>
		/// Replaced only when the reply holds usable text; otherwise the Table check below reads
		/// this initial instance.
		/// </summary>
		specailfulldetails objspecaillist = new specailfulldetails();
		/// <summary>
		/// These values are read from Globalvalues once, when the page is built, so later changes
		/// there don't reach this page.
		/// </summary>
		string txtcustomerid = Globalvalues.Customerid;
		string txtpassword = Globalvalues.Customerpassword;
		string txturl = Globalvalues.url;
		string specailid = "";

		public MarketSpecislsDetails(ClsMarketSpecials selectedspecial)
		{
			InitializeComponent();
			if (Device.RuntimePlatform == Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, true);
				NavigationPage.SetHasBackButton(this, true);
			}

			specailid = selectedspecial.Marketspecialid;
			// Not awaited, so the constructor returns while the request is still pending and the
			// list fills in later.
			GetSpecaildetails();
		}

		public async void GetSpecaildetails()
		{
			try
			{
				if (NetworkCheck.IsInternet())
				{
					var client = new HttpClient();
					var postData = new FormUrlEncodedContent(new[]
			  {
				new KeyValuePair<string, string>("StrCustomerID",txtcustomerid),
				new KeyValuePair<string, string>("StrCustomerPwd", txtpassword),
				new KeyValuePair<string, string>("specailid",specailid)
			});

					var url = txturl + "GetMarketSpecailsDetails";
					var response = await client.PostAsync(url, postData);

					if (response.IsSuccessStatusCode)
					{
						var resultJson = await response.Content.ReadAsStringAsync();
						// Empty text and the literal "Invalid Entry" both count as no data and
						// keep the earlier object.
						if (resultJson != "" && resultJson != "Invalid Entry")
						{
							objspecaillist = JsonConvert.DeserializeObject<specailfulldetails>(resultJson);
						}

						if (objspecaillist.Table.Count != 0)
						{
							lvspecaildetails.ItemsSource = objspecaillist.Table;
							if (Device.RuntimePlatform == Device.Android)
							{
								lvspecaildetails.SeparatorColor = Color.FromHex("#770754");
							}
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
			catch (Exception e)
			{
				await DisplayAlert("Alert", "No network is available", "OK");
			}
			finally
			{
				// The loader is hidden on every path: online, offline or after an exception.
				ProgressLoader.IsVisible = false;
			}
		}

		private void lvspecaildetails_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Clearing SelectedItem removes the row highlight after each tap.
			if (e.Item == null)
			{
				return;
			}
			((ListView)sender).SelectedItem = null;
		}
	}

}
