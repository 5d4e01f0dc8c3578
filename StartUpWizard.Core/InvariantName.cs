namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// A user name as typed, sent unchanged to the server.
    /// </summary>
    public class InvariantName
    {
        public InvariantName(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
