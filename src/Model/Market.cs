/*
 * Rows<T> is the one base that every list shape in these model files extends without adding
 * members, so each answer's Table array lands in a typed List. The other classes here are row
 * shapes for market details, the main menu's images and links, menu addresses, image links and
 * layouts.
 */
using System.Collections.Generic;

namespace ShoppersApp.Model
{
    /// <summary>The rows of one web service answer, {"Table":[rows]}; empty until one arrives.</summary>
    public class Rows<T>
    {
        /// <summary>
        /// Because of the initializer, Table is not null on a new object, so code that counts or
        /// loops over it before any answer sees zero rows instead of throwing.
        /// </summary>
        public List<T> Table { get; set; } = new List<T>();
    }

    public class clsmarketdetails : Rows<Clsmarketinfo>
    {
    }

    public class Clsmarketinfo
    {
        public string Marketname { get; set; }
        public string Marketaddress { get; set; }
        public string markethours { get; set; }
    }

    public class clsmenurlslist : Rows<ClsMenuUrls>
    {
    }

    /// <summary>
    /// All seventeen fields are strings with no initializer, so any field the row does not carry
    /// stays null.
    /// </summary>
    public class ClsMenuUrls
    {
        public string customMenuCaption { get; set; }
        public string customMenuCaption2 { get; set; }
        public string locatevendorimage { get; set; }
        public string offersimage { get; set; }
        public string eventsimage { get; set; }
        public string marketspecailsimage { get; set; }
        public string customMenuimage { get; set; }
        public string Marketofferimage { get; set; }
        public string WebsiteLink { get; set; }
        public string vendorapplication { get; set; }
        public string Marketrules { get; set; }
        public string aboutmarket { get; set; }
        public string Facebook { get; set; }
        public string Twitter { get; set; }
        public string Instagram { get; set; }
        public string socialMedia { get; set; }
        public string layoutimage { get; set; }
    }

    public class clsmenuitemslist : Rows<Clsmenuitems>
    {
    }

    public class Clsmenuitems
    {
        public string address { get; set; }
    }

    public class clsimageslist : Rows<Clsimages>
    {
    }

    public class Clsimages
    {
        public string Imagelink { get; set; }
    }

    public class layoutlist : Rows<ClsLayouts>
    {
    }

    public class ClsLayouts
    {
        public string Layouturl { get; set; }
        public string Layouttitle { get; set; }
    }
}
