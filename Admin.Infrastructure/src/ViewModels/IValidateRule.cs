/*
 * A named check whose Validate result tells whether it passes.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public interface IValidateRule
  {
    string Name { get; }

    bool Validate();
  }
}
