/*
 * Row shapes for events and for market specials, each in two kinds. A list row holds an id, a
 * title and a start date typed as DateTime. A details row keeps its from and till dates as
 * strings.
 */
using System;

namespace ShoppersApp.Model
{
    public class EventList : Rows<ClsEvents>
    {
    }

    public class ClsEvents
    {
        public string EventId { get; set; }
        /// <summary>
        /// DateTime is a value type, so a row without this field holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime Eventdate { get; set; }
        public string EventTitle { get; set; }
    }

    public class Eventfulldetails : Rows<ClsEventdetails>
    {
    }

    public class ClsEventdetails
    {
        public string EventTitle { get; set; }
        public string Datefrom { get; set; }
        public string Datetill { get; set; }
        public string EventDesc { get; set; }
    }

    public class MarketSpecailList : Rows<ClsMarketSpecials>
    {
    }

    public class ClsMarketSpecials
    {
        public string Marketspecialid { get; set; }
        public DateTime SpecialsStartsfrom { get; set; }
        public string MarketspecialTitle { get; set; }
    }

    public class specailfulldetails : Rows<ClsSpecailDetails>
    {
    }

    public class ClsSpecailDetails
    {
        public string MarketspecailsTitle { get; set; }
        public string Datefrom { get; set; }
        public string Datetill { get; set; }
        public string MarketspecailsDesc { get; set; }
    }
}
