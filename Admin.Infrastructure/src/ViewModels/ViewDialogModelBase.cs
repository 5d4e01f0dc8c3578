/*
 * Lets a dialog view model ask its view to close with a result, or to come to the front, by
 * raising events. An exception from a handler is caught and ignored, which also stops any later
 * handlers on that event.
 */
using System;
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public class CloseRequestEventArgs : EventArgs
  {
    public bool? Result { get; private set; }

    public CloseRequestEventArgs(bool? result)
    {
      this.Result = result;
    }
  }

  public class ViewDialogModelBase : ValidationViewModel
  {
    public event EventHandler<CloseRequestEventArgs> CloseRequest;

    public event EventHandler<EventArgs> ActivateRequest;

    public virtual void RaiseCloseRequest(bool? dialogResult)
    {
      if (CloseRequest != null)
      {
        try
        {
          CloseRequest(this, new CloseRequestEventArgs(dialogResult));
        }
        catch (Exception)
        {

        }
      }
    }

    public virtual void RaiseActivateRequest()
    {
      if (ActivateRequest != null)
      {
        try
        {
          ActivateRequest(this, EventArgs.Empty);
        }
        catch (Exception)
        {
        }
      }
    }
  }
}
