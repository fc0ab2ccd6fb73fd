/*
 * Fetches market details and app settings for this page by posting the stored customer ID and
 * password as form fields to two endpoints under the shared base URL. Both requests start from the
 * constructor. Market rows fill the list view. The first settings row's website link is kept for
 * the tap handler, which opens it. Back navigation swaps the whole main page for a menu page
 * showing home, and request failures show alerts.
 */
using Newtonsoft.Json;
using ShoppersApp.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppersApp.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutMarketPage : ContentPage
	{
		/// <summary>
		/// These defaults stay in place when a reply is empty or "Invalid Entry".
		/// </summary>
		clsmarketdetails objmarketinfo = new clsmarketdetails();
		clsmenurlslist objmenuurls = new clsmenurlslist();
		string website;
		/// <summary>
		/// Credentials and base URL are copied once, when the page is built, so later changes to
		/// Globalvalues do not reach this page's requests.
		/// </summary>
		string txtcustomerid = Globalvalues.Customerid;
		string txtpassword = Globalvalues.Customerpassword;
		string txturl = Globalvalues.url;
		public AboutMarketPage()
		{
			InitializeComponent();
			// Both calls are async void, so they run side by side and the constructor returns
			// before either reply arrives; each handles its own errors.
			Getmarketinfo();
			GetMenuurls();
		}
		protected override bool OnBackButtonPressed()
		{
			Task.Delay(100);
			// Replacing MainPage resets navigation to home rather than popping one page; returning
			// true marks the press as handled.
			Application.Current.MainPage = new MenuPage
			{
				Detail = new NavigationPage(new HomePage())
			};
			base.OnBackButtonPressed();
			return true;
		}
		public async  void Getmarketinfo()
		{
			try
			{
				if (ShoppersApp.Model.NetworkCheck.IsInternet() == true)
				{
					var httpClient = new HttpClient();
					var content = new FormUrlEncodedContent(new[]
						{
						 new KeyValuePair<string, string>("StrCustomerID",txtcustomerid),
                         new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)
					});
					// The endpoint name is appended directly, so the base URL must already end
					// with its separator.
					var url = txturl + "Getmarketinfo";
					var response = await httpClient.PostAsync(url, content);
					var result = "";
					if (response.IsSuccessStatusCode == true)
					{
						result = await response.Content.ReadAsStringAsync();
						if (result != "" && result != "Invalid Entry")
						{
							this.objmarketinfo = JsonConvert.DeserializeObject<clsmarketdetails>(result);
						}
						// This also runs after a rejected reply, binding whatever objmarketinfo
						// already holds.
						lvmarketdetails.ItemsSource = objmarketinfo.Table;
						lvmarketdetails.SeparatorColor = Color.Transparent;
					}
					else
					{
						await DisplayAlert("JSONParsing", "No network is available.", "Ok");
					}

				}

			}
			catch (Exception e)
			{
				await this.DisplayAlert("Alert", "No network is available", "OK");
			}
		}
		public async  void GetMenuurls()
		{
			try
			{
				if (ShoppersApp.Model.NetworkCheck.IsInternet() == true)
				{
					var httpClient = new HttpClient();
					var content = new FormUrlEncodedContent(new[]
						{
						 new KeyValuePair<string, string>("StrCustomerID",txtcustomerid ),
                         new KeyValuePair<string, string>("StrCustomerPwd", txtpassword)
					});
					var url = txturl + "ShopperappSettings";
					var response = await httpClient.PostAsync(url, content);
					var result = "";
					if (response.IsSuccessStatusCode == true)
					{
						result = await response.Content.ReadAsStringAsync();
						if (result != "" && result != "Invalid Entry")
						{
							this.objmenuurls = JsonConvert.DeserializeObject<clsmenurlslist>(result);
						}
						// Only the first row of the settings table supplies the website link; with
						// none, it stays unset.
						ClsMenuUrls settings = objmenuurls.Table.Count > 0 ? objmenuurls.Table[0] : new ClsMenuUrls();
						website = settings.WebsiteLink;
                    }
					else
					{
						await this.DisplayAlert("Alert", "No network is available.", "Ok");
					}

				}
			}
			catch (Exception e)
			{
				// exception handling
				await this.DisplayAlert("Alert", "No network available", "OK");
			}
		}

		/// <summary>
		/// Clearing the selection after each tap keeps the row from staying highlighted; a tap with
		/// no item returns early.
		/// </summary>
		private void lvmarketdetails_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}
			((ListView)sender).SelectedItem = null;
		}

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Nothing opens until GetMenuurls has stored a non-empty link.
			if (website != null && website != "")
			{
				Device.OpenUri(new Uri(website));
			}
		}
	}
}
