namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  /// <summary>
  /// Told by the view region when its view is shown in a region (Attach) and when it is removed
  /// (Dettach).
  /// </summary>
  public interface IAttachable
  {
    void Attach();

    void Dettach();
  }
}
