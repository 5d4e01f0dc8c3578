/*
 * Drives application startup on the shared composition resolver. Subclasses supply the shell and
 * the module setup, and Run calls the steps in a fixed order.
 */
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public abstract class BootstrapperBase
  {
    protected ICompositionResolver Resolver
    {
      get;
      private set;
    }

    public BootstrapperBase()
    {
      this.Resolver = (ICompositionResolver)CompositionResolver.Instance;
    }

    protected abstract DependencyObject CreateShell();

    protected abstract void InitializeModules(IModuleManager manager);

    protected virtual void ConfigureContainer()
    {
     this.Resolver.Resolve<IUISyncContext>().EnsureInitialized();
    }

    protected virtual void Init(object param)
    {
    }


    /// <summary>
    /// The container step runs first so the UI sync context is initialized before Init and shell
    /// creation. Modules are initialized last, with the module manager resolved from the container.
    /// </summary>
    public void Run(object param)
    {
      this.ConfigureContainer();
      this.Init(param);
      this.CreateShell();
      this.InitializeModules(this.Resolver.Resolve<IModuleManager>());
    }
  }
}
