/*
 * Holds a policy's device control settings (per-device access entries, exceptions, a user type and
 * the notify flag) and maps them to and from the server's DeviceCtrlSettings contract, casting the
 * nullable enum to and from int. Both conversions and the copy constructor put an empty list where
 * a source list is missing, so after any of them, given a non-null source, both lists are
 * non-null. Reading from the server sorts the access entries by DeviceType, so their order follows
 * that value rather than the order received.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

// ReSharper disable once CheckNamespace
namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
    [DataContract]
    public class DeviceControlSettings
    {
        [DataMember]
        [CompareProperties]
        public List<DeviceControlClientDeviceItem> DeviceAccess { get; set; }

        [DataMember]
        [CompareProperties]
        public List<DeviceExceptionItem> Exceptions { get; set; }

        [DataMember]
        public UserType? Type { get; set; }

        [DataMember]
        public bool? AskNotify { get; set; }

        /// <summary>
        /// The static Convert uses this when the server sends nothing: notification on, Type at the
        /// enum's zero value and both lists empty.
        /// </summary>
        public static DeviceControlSettings GetDefaults()
        {
            return new DeviceControlSettings
            {
                AskNotify = true,
                Type = default(UserType),
                Exceptions = new List<DeviceExceptionItem>(),
                DeviceAccess = new List<DeviceControlClientDeviceItem>()
            };
        }

        public DeviceControlSettings()
        {

        }

        public DeviceControlSettings(DeviceControlSettings other)
        {
            if (other == null)
            {
                // With a null source every property stays null, unlike the empty lists a non-null
                // source yields.
                return;
            }
            AskNotify = other.AskNotify;
            // Each access entry and exception is wrapped in a new item, so the copy's lists hold
            // new objects.
            DeviceAccess = other.DeviceAccess == null ? new List<DeviceControlClientDeviceItem>() : new List<DeviceControlClientDeviceItem>(other.DeviceAccess.Select(d => new DeviceControlClientDeviceItem(d)));
            Type = other.Type;
            Exceptions = other.Exceptions == null ? new List<DeviceExceptionItem>() : new List<DeviceExceptionItem>(other.Exceptions.Select(d => new DeviceExceptionItem(d)));
        }

        public DeviceCtrlSettings Convert()
        {
            DeviceCtrlSettings res = new DeviceCtrlSettings
            {
                AskNotify = AskNotify,
                Type = (int?)Type,
                Exceptions = new List<DeviceCtrlException>(),
                DeviceAccess = new List<DeviceCtrlDevice>()
            };

            // res already holds empty lists, so a null source list still converts to an empty one.
            if (DeviceAccess != null)
            {
                res.DeviceAccess = DeviceAccess.Select(d => d.Convert()).ToList();
            }
            if (Exceptions != null)
            {
                res.Exceptions = Exceptions.Select(e => e.Convert()).ToList();
            }
            return res;
        }

        public static DeviceControlSettings Convert(DeviceCtrlSettings value)
        {
            if (value == null)
            {
                return GetDefaults();
            }

            return new DeviceControlSettings
            {
                AskNotify = value.AskNotify,
                Type = (UserType?)value.Type,
                Exceptions = value.Exceptions?.Select(DeviceExceptionItem.Convert).ToList() ?? new List<DeviceExceptionItem>(),
                DeviceAccess = value.DeviceAccess?.OrderBy(item => item.DeviceType).Select(DeviceControlClientDeviceItem.Convert).ToList() ?? new List<DeviceControlClientDeviceItem>()
            };
        }
    }
}
