/*
 * Wraps one ClientMessageItem record for display in a message list. Most properties pass straight
 * through to the record and raise a change notification only when a setter actually changes the
 * value. A few read-only properties build display text: the user falls back to a localized text
 * for all logged-on users, the display name adds the comment in parentheses, and the message and
 * date become one-line and localized strings. The server alias is looked up once in the
 * constructor.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
  public sealed class MessageItemViewModel : ViewModelBase
  {
    /// <summary>
    /// Every pass-through property dereferences this record, so it must be non-null before any of
    /// them is read; the constructor sets it from the item argument.
    /// </summary>
    private ClientMessageItem _clientMessageItem;

    public ClientMessageItem ClientMessageItem
    {
      get { return _clientMessageItem; }

      set
      {
        if (_clientMessageItem != value)
        {
          _clientMessageItem = value;
          // Swapping the record raises only this notification, so bindings to MachineName, Message
          // and the others are not told, and Alias keeps the value looked up for the first record.
          NotifyPropertyChanged("ClientMessageItem");
        }
      }
    }

    public IDParam IDParam
    {
      get { return _clientMessageItem.IDParam; }
    }

    public bool? IsMessageRead
    {
      get { return _clientMessageItem.IsMessageRead; }

      set
      {
        if (_clientMessageItem.IsMessageRead != value)
        {
          _clientMessageItem.IsMessageRead = value;
          NotifyPropertyChanged("IsMessageRead");
        }
      }
    }

    public string MachineName
    {
      get { return _clientMessageItem.MachineName; }

      set
      {
        if (_clientMessageItem.MachineName != value)
        {
          _clientMessageItem.MachineName = value;
          NotifyPropertyChanged("MachineName");
        }
      }
    }

    public string User
    {
      get
      {
        // A null or empty user name shows the localized text for all logged-on users instead of a
        // blank cell.
        if (string.IsNullOrEmpty(_clientMessageItem.UserName))
        {
          return ResHelper<Res>.Get("MessagesView.AllLoggedOnUsers");
        }
        else
        {
          return _clientMessageItem.UserName;
        }
      }
    }

    public string DisplayName
    {
      get
      {
        // For example, machine "PC01" with comment "Lab" gives "PC01 (Lab)", and an empty comment
        // gives just "PC01".
        if (!String.IsNullOrEmpty(_clientMessageItem.Comment))
        {
          return _clientMessageItem.MachineName + " (" + _clientMessageItem.Comment + ")";
        }
        else
        {
          return _clientMessageItem.MachineName;
        }
      }
    }

    public string ServerName
    {
      // The getter reads the name from IDParam, while the setter compares and writes the record's
      // own ServerName.
      get { return _clientMessageItem.IDParam.ServerName; }

      set
      {
        if (_clientMessageItem.ServerName != value)
        {
          _clientMessageItem.ServerName = value;
          NotifyPropertyChanged("ServerName");
        }
      }
    }

    public string Alias { get; private set; }

    public string Message
    {
      get { return _clientMessageItem.Message; }

      set
      {
        if (_clientMessageItem.Message != value)
        {
          _clientMessageItem.Message = value;
          NotifyPropertyChanged("Message");
        }
      }
    }

    public string InlineMessage
    {
      get
      {
        // Derived on each read from Message; no notification is raised for this property when
        // Message changes.
        return TextInOneLineConverter.Convert(Message);
      }
    }

    public DateTime? MessageDate
    {
      get { return _clientMessageItem.MessageDate; }

      set
      {
        if (_clientMessageItem.MessageDate != value)
        {
          _clientMessageItem.MessageDate = value;
          NotifyPropertyChanged("MessageDate");
        }
      }
    }

    public string MessageDateString
    {
      // Requires MessageDate to have a value, since Value on a null date throws
      // InvalidOperationException.
      get { return DateTimeToLocalizedStringConverter.Convert(MessageDate.Value, ""); }
    }

    public int? ReportID
    {
      get { return _clientMessageItem.ReportID; }

      set
      {
        if (_clientMessageItem.ReportID != value)
        {
          _clientMessageItem.ReportID = value;
          NotifyPropertyChanged("ReportID");
        }
      }
    }

    public string UserName
    {
      get { return _clientMessageItem.UserName; }

      set
      {
        if (_clientMessageItem.UserName != value)
        {
          _clientMessageItem.UserName = value;
          NotifyPropertyChanged("UserName");
        }
      }
    }

    public long? TenantId
    {
      get { return _clientMessageItem.TenantId; }

      set
      {
        if (_clientMessageItem.TenantId != value)
        {
          _clientMessageItem.TenantId = value;
          NotifyPropertyChanged("TenantId");
        }
      }
    }

    /// <summary>
    /// Not part of the record; held only in this view model and set from outside.
    /// </summary>
    private string _tenantName;
    public string TenantName
    {
      get { return _tenantName; }

      set
      {
        if (_tenantName != value)
        {
          _tenantName = value;
          NotifyPropertyChanged("TenantName");
        }
      }
    }

    public MessageItemViewModel(IAdminSettings settings, ClientMessageItem item)
    {
      _clientMessageItem = item;
      // Goes through the ServerName getter, so the item and its IDParam must be non-null here, as
      // must settings.
      Alias = settings.GetServerAlias(ServerName);
    }

  }
}
