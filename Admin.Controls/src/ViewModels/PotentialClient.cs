/*
 * Plain data pair of a client name and whether that client should be activated.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class PotentialClient
    {
        public string Name { get; set; }
        public bool ShallBeActivated { get; set; }
    }
}
