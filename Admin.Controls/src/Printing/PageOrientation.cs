/*
 * Portrait or landscape page layout used by the printing code here.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.Printing
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
