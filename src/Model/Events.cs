using System;
using System.Collections.Generic;

namespace ShoppersApp.Model
{
    public class EventList
    {
        public List<ClsEvents> Table { get; set; } = new List<ClsEvents>();
    }

    public class ClsEvents
    {
        public string EventId { get; set; }
        public DateTime Eventdate { get; set; }
        public string EventTitle { get; set; }
    }

    public class Eventfulldetails
    {
        public List<ClsEventdetails> Table { get; set; } = new List<ClsEventdetails>();
    }

    public class ClsEventdetails
    {
        public string EventTitle { get; set; }
        public string Datefrom { get; set; }
        public string Datetill { get; set; }
        public string EventDesc { get; set; }
    }

    public class MarketSpecailList
    {
        public List<ClsMarketSpecials> Table { get; set; } = new List<ClsMarketSpecials>();
    }

    public class ClsMarketSpecials
    {
        public string Marketspecialid { get; set; }
        public DateTime SpecialsStartsfrom { get; set; }
        public string MarketspecialTitle { get; set; }
    }

    public class specailfulldetails
    {
        public List<ClsSpecailDetails> Table { get; set; } = new List<ClsSpecailDetails>();
    }

    public class ClsSpecailDetails
    {
        public string MarketspecailsTitle { get; set; }
        public string Datefrom { get; set; }
        public string Datetill { get; set; }
        public string MarketspecailsDesc { get; set; }
    }
}
