using System;
using System.Collections.Generic;

namespace ShoppersApp.Model
{
    public class categorylist
    {
        public List<VendorCate> Table { get; set; } = new List<VendorCate>();
    }

    public class VendorCate
    {
        public string CategoryID { get; set; }
        public string CategoryDescr { get; set; }
    }

    public class vendordetaillist
    {
        public List<VendorDetail> Table { get; set; } = new List<VendorDetail>();
    }

    public class VendorDetail
    {
        public string VendorName { get; set; }
        public string BoothNumber { get; set; }
        public string offerflag { get; set; }
    }

    public class BoothDetailsList
    {
        public List<BoothDetails> Table { get; set; } = new List<BoothDetails>();
    }

    public class BoothDetails
    {
        public string sequenceID { get; set; }
        public string BoothNo { get; set; }
        public string VenName { get; set; }
        public string VenCompany { get; set; }
    }

    public class clsofferDescDetails
    {
        public List<ClsOfferDescrption> Table { get; set; } = new List<ClsOfferDescrption>();
    }

    public class ClsOfferDescrption
    {
        public string offseqID { get; set; }
        public string offerTitle { get; set; }
    }

    public class clsofferslist
    {
        public List<ClsOffers> Table { get; set; } = new List<ClsOffers>();
    }

    public class ClsOffers
    {
        public string offersequenceid { get; set; }
        public DateTime OffDatefrom { get; set; }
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
