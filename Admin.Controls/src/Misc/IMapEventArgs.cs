using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Misc
{
    /// <summary>
    /// The payload that the MapEvent trigger actions hand to a command: the element, the event's
    /// arguments and the action's CommandParameter.
    /// </summary>
    public interface IMapEventArgs
    {
        object Sender { get; set; }

        RoutedEventArgs EventArgs { get; set; }

        object CommandArgument { get; set; }
    }
}
