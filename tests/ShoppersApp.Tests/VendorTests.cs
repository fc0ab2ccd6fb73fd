/*
 * Follows the locate vendor path from product categories to a category's vendors, a booth's
 * details and an offer's details, plus the category search. Each step waits for exact screen text,
 * so booth numbers, dates and labels must match what the service returns.
 */
using Xunit;

namespace ShoppersApp.Tests
{
    /// <summary>Locate a vendor — categories, search, vendors, booth details, offer description.</summary>
    public class VendorTests : AppTest
    {
        [Fact]
        public void ACategoryListsItsVendorsTheirBoothAndOffers()
        {
            var phone = Explore();
            Open(phone, "Locate Vendor");
            WaitFor(phone, "== Products ==", "Vegetables", "Fruits", "Baked Goods", "Flowers");
            phone.Do("tap Vegetables");
            WaitFor(phone, "Vendor | Green Acres Farm | Booth # | A1 | picture imgOffers.png", "Vendor | Sunny Fields | Booth # | A2 |");
            phone.Do("tap More Info");
            WaitFor(phone, "Booth | A1 | Vendor | Green Acres Farm | Company | Green Acres LLC", "Free basil with any purchase");
            phone.Do("tap Tomatoes 2 for $5");
            WaitFor(phone, "== Offer Details ==", "Tomatoes 2 for $5 | Booth | A1 | Starts | 12/12/2026 | Ends | 12/26/2026 | Vendor | Green Acres Farm | Company | Green Acres LLC | Description | Two baskets");
        }

        [Fact]
        public void SearchFiltersCategoriesInAnyCaseAndBlankRestoresThem()
        {
            var phone = Explore();
            Open(phone, "Locate Vendor");
            // Mixed-case text still matches Fruits, so the filter ignores case; typing nothing
            // afterwards brings all four categories back.
            phone.Do("type Search for product rUIt");
            Assert.DoesNotContain("Vegetables", WaitFor(phone, "Fruits"));
            phone.Do("type Search for product");
            WaitFor(phone, "Vegetables", "Fruits", "Baked Goods", "Flowers");
        }

        [Fact]
        public void ACategoryWithNoVendorsShowsNoResults()
        {
            var phone = Explore();
            Open(phone, "Locate Vendor");
            // A category whose vendor list is empty opens its details page with the no-results
            // message.
            phone.Do("tap Flowers");
            WaitFor(phone, "== Product Details ==", "Sorry, No results found");
        }
    }
}
