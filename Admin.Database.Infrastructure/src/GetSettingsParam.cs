/*
 * Data contract holding a set of items as IDsParam and the single selected item as IDParam.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSettingsParam
    {
        [DataMember]
        public IDsParam AllItems { get; set; }

        [DataMember]
        public IDParam SelectedItem { get; set; }
    }
}
