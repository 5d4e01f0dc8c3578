namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  /// <summary>
  /// A module's entry point, exported under its registration key and initialized once after its
  /// assembly is loaded.
  /// </summary>
  public interface IModule
  {
    void Initialize();
  }
}
