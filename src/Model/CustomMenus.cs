/*
 * Shapes for the rows of two custom menus. Each list class only fixes the row type of Rows, whose
 * Table takes one answer's array. The second menu's row matches the first but holds ten image
 * links, Image1 to Image10, instead of three.
 */
namespace ShoppersApp.Model
{
    public class clscustommenulist : Rows<ClsCustomMenu>
    {
    }

    public class ClsCustomMenu
    {
        public string customSeqId { get; set; }
        /// <summary>
        /// Every field is a string with no initializer, so an image the answer leaves out stays
        /// null.
        /// </summary>
        public string Image1 { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string CustomMenuTitle { get; set; }
        public string CustomMenuDesc { get; set; }
    }

    public class clscustommenu2list : Rows<ClsCustomMenu2>
    {
    }

    public class ClsCustomMenu2
    {
        public string customSeqId { get; set; }
        public string Image1 { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string Image4 { get; set; }
        public string Image5 { get; set; }
        public string Image6 { get; set; }
        public string Image7 { get; set; }
        public string Image8 { get; set; }
        public string Image9 { get; set; }
        public string Image10 { get; set; }
        public string CustomMenuTitle { get; set; }
        public string CustomMenuDesc { get; set; }
    }
}
