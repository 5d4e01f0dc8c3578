using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public abstract class ViewModelBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(PropertyChangedEventArgs args)
    {
      PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Raises one event per name, in the given order. Does nothing when no handler is attached.
    /// </summary>
    public void NotifyPropertyChanged(params string[] propertyName)
    {
      if (this.PropertyChanged != null)
      {

        foreach (var s in propertyName)
        {
          this.PropertyChanged(this, new PropertyChangedEventArgs(s));
        }
      }
    }

    /// <summary>
    /// Raises one event per property, named by expressions such as () => Name.
    /// </summary>
    public void NotifyPropertyChanged(params Expression<Func<object>>[] properties)
    {
      NotifyPropertyChanged(Array.ConvertAll(properties, p => GetPropertyName(p)));
    }

    /// <summary>
    /// The name of the property that an expression such as () => Name reads.
    /// </summary>
    protected static string GetPropertyName(LambdaExpression property)
    {
      var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
      return ((MemberExpression)body).Member.Name;
    }
  }
}
