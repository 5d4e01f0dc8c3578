/*
 * Forwards error queries, rule registration and explicit validation to one ValidationManager per
 * instance. Derived models register rules with AddRule and call Validate to check named properties
 * even before the model is dirty, while the indexer and Error return text only once it is dirty.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  /// <summary>
  /// Exposes ValidationManager through IDataErrorInfo for WPF bindings. Messages appear only after
  /// IsDirtyValidation becomes true.
  /// </summary>
  public abstract class ValidationViewModel : ViewModel, IDataErrorInfo
  {
    private readonly ValidationManager _validation;

    #region IDataErrorInfo

    /// <summary>
    /// An untracked property name returns an empty string.
    /// </summary>
    public string this[string propertyName] => this._validation[propertyName];

    public string Error => this._validation.Error;

    #endregion IDataErrorInfo

    public bool IsDirtyValidation
    {
      get
      {
        return _validation.IsDirty;
      }
      set
      {
        // Setting false hides messages again until a tracked property changes.
        _validation.IsDirty = value;
      }
    }

    public ValidationViewModel()
    {
      // Subscribes to PropertyChanged here, so property sets in derived constructors already mark
      // the model dirty.
      this._validation = new ValidationManager(this);
    }

    public void AddRule(string propertyName, IValidateRule rule)
    {
      _validation.AddRule(propertyName, rule);
    }

    /// <summary>
    /// Two unnamed rules for one property share a key, so only the last one is kept.
    /// </summary>
    public void AddRule(string propertyName, params IValidateRule[] rules)
    {
      foreach (IValidateRule rule in rules)
        _validation.AddRule(propertyName, rule);
    }

    public void AddRule<T>(Expression<Func<T>> property, params IValidateRule[] rules)
    {
      AddRule(GetPropertyName(property), rules);
    }

    protected bool Validate<T>(Expression<Func<T>> property)
    {
      return Validate(GetPropertyName(property));
    }

    /// <summary>
    /// True when every named tracked property passes; each failing property raises PropertyChanged.
    /// </summary>
    protected bool Validate(params string[] propertyName)
    {
      return this._validation.Validate(propertyName);
    }
  }
}
