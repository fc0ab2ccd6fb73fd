/*
 * Row shapes for vendors and their offers: categories, vendors with booth numbers, booth details,
 * offer titles and full offers. Each has a list class that only fixes the row type of Rows.
 */
using System;

namespace ShoppersApp.Model
{
    public class categorylist : Rows<VendorCate>
    {
    }

    public class VendorCate
    {
        public string CategoryID { get; set; }
        public string CategoryDescr { get; set; }
    }

    public class vendordetaillist : Rows<VendorDetail>
    {
    }

    public class VendorDetail
    {
        public string VendorName { get; set; }
        public string BoothNumber { get; set; }
        public string offerflag { get; set; }
    }

    public class BoothDetailsList : Rows<BoothDetails>
    {
    }

    public class BoothDetails
    {
        public string sequenceID { get; set; }
        public string BoothNo { get; set; }
        public string VenName { get; set; }
        public string VenCompany { get; set; }
    }

    public class clsofferDescDetails : Rows<ClsOfferDescrption>
    {
    }

    public class ClsOfferDescrption
    {
        public string offseqID { get; set; }
        public string offerTitle { get; set; }
    }

    public class clsofferslist : Rows<ClsOffers>
    {
    }

    public class ClsOffers
    {
        public string offersequenceid { get; set; }
        /// <summary>
        /// This is the only DateTime in the offer row, so a row without it keeps DateTime.MinValue,
        /// while Offerfrom and Offerto stay as the answer's text.
        /// </summary>
        public DateTime OffDatefrom { get; set; }
        /// <summary>
        /// OfferTitle and Offertitle are two separate properties whose names differ only in letter
        /// case, and each keeps its own value.
        /// </summary>
        public string OfferTitle { get; set; }
        public string Offertitle { get; set; }
        public string Boothnumbers { get; set; }
        public string Offerfrom { get; set; }
        public string Offerto { get; set; }
        public string VendorName { get; set; }
        public string CompanyName { get; set; }
        public string Offerdesc { get; set; }
    }
}
