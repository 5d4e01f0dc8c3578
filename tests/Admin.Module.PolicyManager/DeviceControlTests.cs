/*
 * Checks two rules of ClientDeviceItemViewModel for a device-control item. TemporalConstraint is
 * empty unless both StartDate and EndDate are set, and setting a different Access clears both
 * dates. TemporalConstraint reads the item when asked, so changes made to the item after
 * construction show up.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Xunit;
using Access = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice.Access;

namespace Dalnolio.AntiVirus.Business.Tests.PolicyManager
{
    public class DeviceControlTests
    {
        [Fact]
        public void TemporalConstraint_NeedsBothDates()
        {
            var item = new DeviceControlClientDeviceItem { Access = Access.DenyWrite, StartDate = new DateTime(2024, 1, 1) };
            var vm = new ClientDeviceItemViewModel(item);

            // Only a start date is set, so the constraint text stays empty.
            Assert.Equal(string.Empty, vm.TemporalConstraint);

            item.EndDate = new DateTime(2024, 1, 2);
            // The test only checks that the text is no longer empty; its format is not pinned
            // here.
            Assert.NotEqual(string.Empty, vm.TemporalConstraint);
        }

        /// <summary>
        /// A time window belongs to the access it was set for; another access drops it.
        /// </summary>
        [Fact]
        public void ChangingAccess_DropsTheTimeWindow()
        {
            var item = new DeviceControlClientDeviceItem
            {
                Access = Access.DenyWrite,
                StartDate = new DateTime(2024, 1, 1),
                EndDate = new DateTime(2024, 1, 2)
            };
            var vm = new ClientDeviceItemViewModel(item);

            // DenyBoth differs from DenyWrite, so both dates are cleared on the item itself, not
            // just in the view.
            vm.Access = Access.DenyBoth;

            Assert.Null(item.StartDate);
            Assert.Null(item.EndDate);
            Assert.Equal(string.Empty, vm.TemporalConstraint);
        }
    }
}
