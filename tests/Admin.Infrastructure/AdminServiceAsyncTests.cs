/*
 * Checks that AdminServiceAsync's end method for a call without a result value rethrows the
 * exception of the faulted task it is handed, as the same exception type with its message kept.
 */
using System;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class AdminServiceAsyncTests
    {
        [Fact]
        public void EndOfACallWithoutResult_RethrowsTheServiceFailure()
        {
            var service = new AdminServiceAsync(null);
            var failed = Task.FromException<bool>(new InvalidOperationException("not saved"));

            var ex = Assert.Throws<InvalidOperationException>(() => service.EndApplyClientSettings(failed));
            Assert.Equal("not saved", ex.Message);
        }
    }
}
