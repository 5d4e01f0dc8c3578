/*
 * Presentation model for one dashboard slice of clients in a given state. It pairs a client count
 * with a localized label and a tooltip, both built from resource strings looked up through Res.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels
{
	using System;
	using System.Globalization;

	using Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources;

	public class ClientStateItem
    {
        public int Count { get; set; }

        public string Description
        {
            get
            {
                switch (this.Type)
                {
                    case ClientStateItemType.Online:
	                    return Res.Get("DashboardView.Online");
                    case ClientStateItemType.Offline:
	                    return Res.Get("DashboardView.Offline");
                    case ClientStateItemType.NotAuthorized:
	                    return Res.Get("DashboardView.NotAuthorized");
                    case ClientStateItemType.SyncProblems:
	                    return Res.Get("DashboardView.SyncProblems");
                    default:
	                    // Any Type outside the four handled values, such as an integer cast to the
	                    // enum, throws here, so ToolTip throws as well.
	                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public ClientStateItemType Type { get; set; }

        public string ToolTip
        {
            get
            {
                // Example: Online with Count 5 gives the Online label, then ": 5 ", then the
                // Clients resource string.
                return string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}", this.Description, this.Count, Res.Get("DashboardView.Clients"));
            }
        }
    }
}
