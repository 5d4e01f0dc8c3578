/*
 * Validates a view model's properties from their ValidationAttribute annotations and builds the
 * error strings for them. Attributes are read and getters built once at construction, only for
 * properties that carry at least one validation attribute. Values are then read by reflection each
 * time a message is requested. No errors are reported until IsDirty is set, either by the first
 * change notification for a validated property or by a caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  internal class ValidationManager
  {
    public bool IsDirty { get; set; }
    private readonly Dictionary<string, Func<ViewModelBase, object>> _propertyGetters;
    private readonly Dictionary<string, ValidationAttribute[]> _validators;
    private Dictionary<string, IValidateRule> _rules;

    private readonly ViewModelBase _instance;

    public ValidationManager(ViewModelBase instance)
    {
      this._instance = instance;
      // Listening to the instance's own notifications is what sets IsDirty.
      this._instance.PropertyChanged += OnInstancePropertyChanged;
      // Both dictionaries use the same filter, so every key in _propertyGetters also has an entry
      // in _validators. The lookups below rely on that.
      this._validators = this._instance.GetType().GetProperties()
          .Where(p => GetValidations(p).Length > 0)
          .ToDictionary(p => p.Name, p => GetValidations(p));
      this._propertyGetters = this._instance.GetType().GetProperties()
          .Where(p => GetValidations(p).Length > 0)
          .ToDictionary(p => p.Name, GetValueGetter);
    }

    public void AddRule(string propertyName, IValidateRule rule)
    {
      if (_rules == null)
        _rules = new Dictionary<string, IValidateRule>();
      // Unnamed rules are keyed by property name and named rules by property@name, matching how
      // IsValid builds the key. For example, rule Length on Password is stored under
      // Password@Length. Adding a rule under an existing key replaces the earlier one.
      if (string.IsNullOrEmpty(rule.Name))
        _rules[propertyName] = rule;
      else
        _rules[propertyName + "@" + rule.Name] = rule;
    }

    private void OnInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the first change of a validated property sets the flag. Changes to other properties,
      // or a null name, leave it unchanged.
      if (!IsDirty && e.PropertyName != null && _propertyGetters.ContainsKey(e.PropertyName))
        IsDirty = true;
    }

    private static ValidationAttribute[] GetValidations(PropertyInfo property)
    {
      return property.GetCustomAttributes(typeof(ValidationAttribute), true)
        .OfType<ValidationAttribute>()
        .ToArray();
    }

    private static Func<ViewModelBase, object> GetValueGetter(PropertyInfo property)
    {
      return viewmodel => property.GetValue(viewmodel, null);
    }

    public string Error
    {
      get
      {
        if (IsDirty)
        {
          // Pairs each property with each of its attributes and checks every pair against the
          // property's current value. The messages of failures are joined with newlines.
          var errors = _validators
              .SelectMany(validator => validator.Value, (validator, attribute) => new { validator, attribute })
              .Where(a => !IsValid(a.attribute, a.validator.Key, _propertyGetters[a.validator.Key](_instance)))
              .Select(a => a.attribute.FormatErrorMessage(null));
          return string.Join(Environment.NewLine, errors.ToArray());
        }
        return string.Empty;
      }
    }

    public string this[string propertyName]
    {
      get
      {
        // Names without validators return empty, and so does every name before the flag is set.
        if (IsDirty && _propertyGetters.ContainsKey(propertyName))
        {
          var propertyValue = _propertyGetters[propertyName](_instance);
          var errors = _validators[propertyName]
              .Where(v => !IsValid(v, propertyName, propertyValue))
              .Select(v => v.FormatErrorMessage(null))
              .ToArray();
          return string.Join(Environment.NewLine, errors);
        }
        return string.Empty;
      }
    }

    private bool IsValid(ValidationAttribute attribute, string propertyName, object value)
    {
      if (attribute is RuleAttribute ruleAttribute)
      {
        var ruleName = propertyName;
        if (!string.IsNullOrEmpty(ruleAttribute.Name))
        {
          ruleName = propertyName + "@" + ruleAttribute.Name;
        }
        // A RuleAttribute with no registered rule falls through to its own IsValid, which always
        // passes.
        if (_rules != null && _rules.ContainsKey(ruleName))
          return _rules[ruleName].Validate();
      }

      // The other property must itself carry a validation attribute, because only such properties
      // have getters; otherwise the lookup throws KeyNotFoundException.
      if (attribute is CompareAttribute compareAttribute)
        compareAttribute.OtherValue = _propertyGetters[compareAttribute.OtherProperty](_instance);

      return attribute.IsValid(value);
    }

    /// <summary>
    /// Checks the named properties regardless of IsDirty. PropertyChanged is raised for each
    /// failing property so bound views re-read its error. Names without validators count as
    /// passing, so an empty list returns true.
    /// </summary>
    public bool Validate(params string[] propertyName)
    {
      var fail = 0;

      foreach (var name in propertyName)
      {
        if (_propertyGetters.ContainsKey(name))
        {
          var propertyValue = _propertyGetters[name](_instance);
          if (!_validators[name].All(v => IsValid(v, name, propertyValue)))
          {
            _instance.NotifyPropertyChanged(name);
            fail++;
          }
        }
      }

      return fail < 1;
    }

  }
}
