/*
 * Checks the side menu pages other than the lists: two custom menus built from service data, the
 * vendor sign-up downloads, the social links and the market info page. Taps on links are verified
 * through the Events log, where each opened link appears as one entry.
 */
using Xunit;

namespace ShoppersApp.Tests
{
    /// <summary>Custom menus 1 and 2, become a vendor, like and follow us, market info.</summary>
    public class MenuTests : AppTest
    {
        [Fact]
        public void CustomMenuOpensItsItemsAndTheirPictureLinks()
        {
            var phone = Explore();
            Open(phone, "Recipes of the Seas");
            WaitFor(phone, "== Recipes of the Season ==", "Winter Vegetable Soup", "Apple Pie");
            phone.Do("tap Winter Vegetable Soup");
            // Tapping an item expands it in place: the page title stays the same and the item's
            // text appears after its name.
            WaitFor(phone, "== Recipes of the Season ==", "Winter Vegetable Soup | Simmer carrots");
            phone.Do("tap recipes/soup.jpg");
            // The placeholder picture is tapped after the real one, yet only one link event is
            // expected, so that tap must open nothing.
            phone.Do("tap imgNoImage.png");
            Assert.Equal("opened link: https://market.example/recipes/soup.jpg", Assert.Single(phone.Events));

            // Offline, or with no server, the details stop loading; no server also shows its alert.
            phone.Do("back");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false;
            phone.Do("tap Apple Pie");
            Assert.DoesNotContain("(loading)", phone.Screen);
            phone.Do("back");
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            NoServer();
            phone.Do("tap Apple Pie");
            Assert.DoesNotContain("(loading)", phone.Screen);
            // Last rather than Single, because the picture link opened earlier is already in
            // Events; the offline tap adds no entry before the no-server alert.
            Assert.Equal("alert: Alert: No network is available [OK]", phone.Events.Last());
        }

        [Fact]
        public void SecondCustomMenuOpensItsItemsWithTenPictures()
        {
            var phone = Explore();
            Open(phone, "Kids Corner");
            WaitFor(phone, "== Kids Corner ==", "Pumpkin Painting", "Seed Planting");
            phone.Do("tap Pumpkin Painting");
            var item = WaitFor(phone, "== Kids Corner ==", "Pumpkin Painting | Children paint");
            // Splitting on the word yields one more piece than there are occurrences, so ten
            // pictures give eleven pieces.
            Assert.Equal(10, item.Split("picture").Length - 1);
            phone.Do("tap kids/9.jpg");
            phone.Do("tap imgNoImage.png");
            Assert.Equal("opened link: https://market.example/kids/9.jpg", Assert.Single(phone.Events));
        }

        [Fact]
        public void BecomeAVendorOpensBothDownloads()
        {
            var phone = Explore();
            Open(phone, "Become a Vendor");
            WaitFor(phone, "brings local growers", "Downloads", "(Vendor Application)", "(Rules and Regulations)");
            phone.Do("tap Vendor Application");
            phone.Do("tap Rules and Regulations");
            // The two downloads must open in tap order, because the whole Events sequence is
            // compared.
            Assert.Equal(new[] { "opened link: https://market.example/docs/vendor-application.pdf", "opened link: https://market.example/docs/rules.pdf" }, phone.Events);
        }

        [Fact]
        public void LikeAndFollowUsShowsOnlyTheSetLinks()
        {
            var phone = Explore();
            Open(phone, "Like and Follow us");
            // Only links the service sets are listed, so an entry with no link set must not appear
            // at all.
            Assert.DoesNotContain("Twitter", WaitFor(phone, "banners/social.png", "(Like us on Facebook)", "(Follow us on Instagram)"));
            phone.Do("tap Facebook");
            Assert.Equal("opened link: https://social.example/riversidemarket", Assert.Single(phone.Events));
        }

        [Fact]
        public void MarketInfoOpensTheWebsite()
        {
            var phone = Explore();
            Open(phone, "Market Info");
            WaitFor(phone, "Riverside Farmers Market | Address | 100 River Road, Springfield", "Market Hours | Saturdays 8 AM - 1 PM");
            phone.Do("tap Click here to visit Website");
            Assert.Equal("opened link: https://market.example/", Assert.Single(phone.Events));
        }
    }
}
