/*
 * Pairs a PaneType with a Show flag; both are fixed at construction and are read-only afterwards.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ShowPaneEvent
    {
        public PaneType Pane { get; private set; }
        public bool Show { get; private set; }

        public ShowPaneEvent(PaneType pane, bool show)
        {
            Pane = pane;
            Show = show;
        }
    }
}
